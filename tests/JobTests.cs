/*
 * Drives the game through a Host with text commands (clicks, frame ticks, stick and camera input,
 * and entering, staying in or leaving tagged objects) and then checks what a player would see: the
 * ball's body and colour, sounds, labels, the scene number and GameManager's static lives. Every
 * test starts from Fresh, so each one begins on level 1 with the ball at rest on the floor.
 * Helpers at both ends of the class compare sounds and vectors, and RuleTests reuses them.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's stand-in and GameManager keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each job of the game, run through the example's host as a player would.
/// </summary>
public class JobTests
{
    /// <summary>
    /// A fresh level with the game's starting state, reached through its own calls, and the ball
    /// landed on the floor after 30 frames.
    /// </summary>
    internal static Host Fresh()
    {
        // TextWriter.Null throws away anything the host prints, so the tests judge only the state
        // they read back.
        Host host = new Host(TextWriter.Null);
        host.Do("click GoToGameOver");
        host.Do("click Start_Level");
        host.Do("tick 30");
        return host;
    }

    /// <summary>
    /// Array.Find gives null when no sound has the name, so an unknown name throws a
    /// NullReferenceException here instead of returning false.
    /// </summary>
    internal static bool Played(Host host, string sound) => Array.Find(host.level.sounds, s => s.name == sound).source.isPlaying;

    [Fact]
    public void TheStickPushesTheBallAlongTheCameraAxes()
    {
        Host host = Fresh();
        host.Do("move 1 1");
        host.Do("tick 1");
        // The camera's axes are read after the first tick and before the second one, which applies
        // the push, so the expected velocity uses the axes in force at that time.
        Vector3 right = host.level.view.right;
        Vector3 forward = host.level.view.forward;
        host.Do("tick 1");
        // 750 times 0.02 s is a push of 15 over one physics step of 0.02 s.
        Assert.Equal(0.3 * (right.x + forward.x), host.level.body.velocity.x, 4);
        Assert.Equal(0.3 * (right.z + forward.z), host.level.body.velocity.z, 4);
        // This keeps the two equalities from passing on a ball that was never pushed, where both
        // sides would be zero.
        Assert.True(host.level.body.velocity.z > 0.1);
    }

    [Fact]
    public void JumpOnTheGroundAndAfterAPowerUp()
    {
        Host host = Fresh();
        host.Do("jump");
        host.Do("tick 1");
        // A ground jump sets the upward speed to 7, which a later power-up raises to 10.
        Assert.Equal(7, host.level.body.velocity.y, 4);
        Assert.True(Played(host, "jump"));
        // 100 frames give the ball time to land again, so the next jump starts from the ground.
        host.Do("tick 100");
        host.Do("enter powerUp");
        Assert.Equal(Color.yellow, host.level.ball.GetComponent<Renderer>().material.color);
        Assert.True(Played(host, "powerUp"));
        // Taking the power-up removes the only object tagged powerUp.
        Assert.Null(GameObject.FindWithTag("powerUp"));
        host.Do("jump");
        host.Do("tick 1");
        Assert.Equal(10, host.level.body.velocity.y, 4);
    }

    [Fact]
    public void TarSlowsTheBallUntilOneAndAHalfSecondsAfterLeavingIt()
    {
        Host host = Fresh();
        Material ball = host.level.ball.GetComponent<Renderer>().material;
        host.Do("enter Tar");
        Assert.Equal(Color.black, ball.color);
        host.Do("exit Tar");
        host.Do("move 1 0");
        host.Do("tick 2");
        // 0.075 is a quarter of the 0.3 that the free ball gets in the push test, so the slowdown
        // still holds after leaving the tar.
        Assert.Equal(0.075, host.level.body.velocity.x, 4);
        host.Do("move 0 0");
        host.Do("tick 68");
        // 2 + 68 = 70 frames, 1.4 s, after leaving is still inside the 1.5 s, and 80 frames, 1.6
        // s, is past it.
        Assert.Equal(Color.black, ball.color);
        host.Do("tick 10");
        Assert.Equal(Color.white, ball.color);
        host.Do("enter powerUp");
        host.Do("enter Tar");
        host.Do("exit Tar");
        host.Do("tick 80");
        // With a power-up taken, the colour goes back to yellow rather than white once the tar
        // wears off.
        Assert.Equal(Color.yellow, ball.color);
    }

    [Fact]
    public void EveryThirdCrystalOpensTheDoor()
    {
        Host host = Fresh();
        host.Do("enter Collectible");
        host.Do("enter Collectible");
        Assert.Equal("2", host.level.counter.text);
        Assert.True(Played(host, "crystal"));
        // Two crystals play their own sound but not the door's; the third one plays the door
        // sound.
        Assert.False(Played(host, "door"));
        host.Do("enter Collectible");
        // Once the third crystal is taken, no object tagged Collectible remains.
        Assert.Null(GameObject.FindWithTag("Collectible"));
        Assert.True(Played(host, "door"));
        // 400 frames let the door finish turning, and the 50 frames after that show it stays where
        // it stopped.
        host.Do("tick 400");
        float stop = host.level.door.rotation.z;
        host.Do("tick 50");
        // From 270 degrees the door turns by about 110 until its rotation's z part passes -0.17.
        Assert.Equal(stop, host.level.door.rotation.z);
        Assert.InRange(stop, -0.18, -0.169);
    }

    [Fact]
    public void EnemiesCostLivesUntilGameOver()
    {
        Host host = Fresh();
        host.Do("enter Enemy");
        host.Do("tick 1");
        // The hearts picture drops from five to four after one enemy hit.
        Assert.Equal("heart4", host.level.heart.sprite.name);
        // The finish counts a level, which game over takes back.
        host.Do("enter Finish");
        for (int i = 0; i < 4; i++)
        {
            host.Do("enter Enemy");
        }
        // Five enemy hits use up all five lives, which loads scene 7 and resets the lives to 5;
        // Start_Level there goes to scene 1, not 2.
        Assert.Equal(7, host.scene);
        Assert.Equal(5, GameManager.playerLifes);
        host.Do("click Start_Level");
        Assert.Equal(1, host.scene);
    }

    [Fact]
    public void FallingCostsOneLifeAndRetryLoadsTheSameLevel()
    {
        Host host = Fresh();
        host.Do("move 1 0");
        host.Do("tick 300");
        // Rolling right for 300 frames carries the ball off the floor and far below it.
        Assert.True(host.level.ball.transform.position.y < -60);
        Assert.Equal(4, GameManager.playerLifes);
        Assert.True(host.level.menu.activeSelf);
        Assert.Equal("Schade...", host.level.menuText.text);
        Assert.Equal("Erneut versuchen", host.level.buttonText.text);
        host.Do("click Start_Level");
        host.Do("tick 1");
        Assert.Equal(1, host.scene);
        // The heart is still heart4 after the reload, so the lost life carries over into the
        // retried level.
        Assert.Equal("heart4", host.level.heart.sprite.name);
    }

    [Fact]
    public void TheFinishCountsOneLevelAndStartsTheNext()
    {
        Host host = Fresh();
        host.Do("enter Enemy");
        host.Do("enter Finish");
        host.Do("enter Finish");
        // A time scale of 0 pauses the level while the menu shows, and starting the next level
        // sets it back to 1.
        Assert.Equal(0, Time.timeScale);
        // The life lost to the enemy is back by the time the finish menu shows.
        Assert.Equal(5, GameManager.playerLifes);
        Assert.Equal("Level geschafft!", host.level.menuText.text);
        Assert.Equal("Nächstes Level", host.level.buttonText.text);
        host.Do("click Start_Level");
        host.Do("tick 1");
        Assert.Equal(2, host.scene);
        // The second level's counter starts at 3 with no crystal taken there.
        Assert.Equal("3", host.level.counter.text);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TheMenuGoesBackToTheStartAndQuits()
    {
        Host host = Fresh();
        // The menu stays hidden during play until the finish shows it.
        Assert.False(host.level.menu.activeSelf);
        host.Do("enter Collectible");
        host.Do("enter Finish");
        host.Do("click Back2Start");
        host.Do("tick 1");
        Assert.Equal(0, host.scene);
        // Going back to the start puts the counter back to 0 even though a crystal was taken.
        Assert.Equal("0", host.level.counter.text);
        host.Do("click Start_Level");
        Assert.Equal(1, host.scene);
        host.Do("click Quit");
        // Quit only clears host.running, with no scene change to check.
        Assert.False(host.running);
    }

    [Fact]
    public void PlatesMoveThePlatformAndSinkWhilePressed()
    {
        Host host = Fresh();
        GameObject[] plates = host.level.plates;
        // Plate 1 stays unpressed in the first step, so its colour gives the plates' resting
        // colour.
        Color lightBrown = plates[1].GetComponent<Renderer>().material.color;
        host.Do("stay MoveForward 10");
        // Forward is the platform's own -x, 3 a second.
        Assert.Equal(-0.6, host.level.platform.position.x, 3);
        Assert.True(plates[0].transform.position.y < -0.04);
        Assert.NotEqual(lightBrown, plates[0].GetComponent<Renderer>().material.color);
        host.Do("stay MoveLeft 10");
        Assert.Equal(11.4, host.level.platform.position.z, 3);
        Assert.True(plates[2].transform.position.y < -0.04);
        // A plate rises back and takes its resting colour again as soon as another plate is
        // pressed instead.
        Assert.True(plates[0].transform.position.y > 0);
        Assert.Equal(lightBrown, plates[0].GetComponent<Renderer>().material.color);
        host.Do("tick 30");
        // 30 free frames bring the released plate back up to at least 0.1.
        Assert.True(plates[2].transform.position.y >= 0.1);
    }

    [Fact]
    public void TheCameraFollowsOrbitsZoomsAndLooksAtTheBall()
    {
        Host host = Fresh();
        Transform view = host.level.view;
        host.Do("tick 100");
        // The follow mode holds the ball's position plus the offset (0, 5, -7).
        Near(host.level.ball.transform.position + new Vector3(0, 5, -7), view.position);
        // The command "mode" switches to the orbit, and the second "mode" switches back to
        // following.
        host.Do("mode");
        host.Do("tick 100");
        // The orbit settles on the circle of radius 1 round the target's offset.
        Near(host.level.ball.transform.position + new Vector3(Mathf.Cos(-1.6f), 5 + Mathf.Cos(-1.6f), Mathf.Sin(-1.6f)), view.position);
        host.Do("orbit 1 0");
        host.Do("tick 10");
        host.Do("orbit 0 0");
        host.Do("tick 100");
        // Ten steps of 4 times 0.02 move the orbit's angle by 0.8.
        Near(host.level.ball.transform.position + new Vector3(Mathf.Cos(-0.8f), 5 + Mathf.Cos(-1.6f), Mathf.Sin(-0.8f)), view.position);
        host.Do("mode");
        // One scroll step moves the offset from (0, 5, -7) to (0, 3.5, -4).
        host.Do("scroll 1");
        host.Do("tick 200");
        Near(host.level.ball.transform.position + new Vector3(0, 3.5f, -4), view.position);
        Vector3 look = host.level.ball.transform.position - view.position;
        // The camera's forward axis equals the unit vector from the camera to the ball, so it
        // looks straight at the ball.
        Near(look / (float)Math.Sqrt(look.x * look.x + look.y * look.y + look.z * look.z), view.forward);
    }

    [Fact]
    public void TheCannonFiresRightOrLeftAfterARandomPause()
    {
        Host host = Fresh();
        // The first pause is drawn by the time Fresh returns, and the first ball has already been
        // fired right at 50.
        float pause = host.level.cannon.pauseTime;
        Assert.InRange(pause, 0.3, 0.6);
        Assert.Equal(50, GameObject.Find("cannonball").GetComponent<Rigidbody>().velocity.x, 4);
        Assert.True(Played(host, "cannon"));
        // Setting shootLeft directly fixes the side of the next shot.
        host.level.cannon.shootLeft = true;
        // For a pause of 0.4 this waits 172 frames, with no ball in flight and a new pause already
        // drawn; the next ball must appear within the 31 frames after that.
        host.Do("tick " + ((int)(pause * 500) - 28));
        Assert.Null(GameObject.Find("cannonball"));
        Assert.NotEqual(pause, host.level.cannon.pauseTime);
        host.Do("tick 31");
        Assert.Equal(-50, GameObject.Find("cannonball").GetComponent<Rigidbody>().velocity.x, 4);
    }

    [Fact]
    public void TheTowerTurnsToThePlayerAndFiresAtWhereItWas()
    {
        Host host = Fresh();
        host.Do("tick 47");
        Rigidbody bullet = GameObject.Find("bullet").GetComponent<Rigidbody>();
        // The tower's bullet flies straight because gravity is off.
        Assert.False(bullet.useGravity);
        // From the spawn point (8, 2, 8) to the ball at (0, 0.5, 0), times 0.8.
        Near(new Vector3(-6.4f, -1.2f, -6.4f), bullet.velocity);
        Assert.True(Played(host, "tower"));
        // The tower's local down axis points along the level diagonal from (8, 8) toward the ball
        // at the origin.
        Near(new Vector3(-0.7071f, 0, -0.7071f), GameObject.Find("tower").transform.rotation * new Vector3(0, -1, 0));
        host.Do("tick 150");
        Assert.Null(GameObject.Find("bullet"));
        host.Do("tick 80");
        // Bullets expire within 150 frames, and another one is fired within the next 80.
        Assert.NotNull(GameObject.Find("bullet"));
    }

    [Fact]
    public void SpikesRiseAfterAPauseAndComeBackDown()
    {
        Host host = Fresh();
        Transform spikes = host.level.spikes;
        // After 218 frames plus Fresh's 30, the spikes are still resting at 0.
        host.Do("tick 218");
        Assert.Equal(0, spikes.position.y, 4);
        float top = 0;
        int frames = 0;
        // The loop runs until the spikes have risen and come back down, with a limit of 400 frames
        // so that spikes which never move cannot stall the test.
        while (frames < 400 && (top == 0 || spikes.position.y > 0))
        {
            host.Do("tick 1");
            top = Math.Max(top, spikes.position.y);
            frames++;
        }
        Assert.InRange(top, 3.5, 3.55);
        float bottom = spikes.position.y;
        host.Do("tick 240");
        // The spikes then stay at their lowest point for the next 240 frames.
        Assert.Equal(bottom, spikes.position.y);
    }

    [Fact]
    public void TheCopterCirclesItsPivot()
    {
        Host host = Fresh();
        Vector3 pivot = GameObject.Find("pivot").transform.position;
        Vector3 before = host.level.copter.position - pivot;
        host.Do("tick 50");
        Vector3 after = host.level.copter.position - pivot;
        double turned = Math.Atan2(after.z, after.x) - Math.Atan2(before.z, before.x);
        // 50 frames of 0.02 s turn the copter by 20 degrees around the pivot, at a horizontal
        // distance of 3.
        Assert.Equal(20, turned * 180 / Math.PI, 2);
        Assert.Equal(3, Math.Sqrt(after.x * after.x + after.z * after.z), 4);
    }

    /// <summary>
    /// Checks each part of the vector to 2 decimal places.
    /// </summary>
    internal static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.Equal(expected.x, actual.x, 2);
        Assert.Equal(expected.y, actual.y, 2);
        Assert.Equal(expected.z, actual.z, 2);
    }
}
