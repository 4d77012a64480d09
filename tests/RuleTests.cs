/*
 * Tests the branches the player-facing jobs depend on, namely refused jumps, zoom limits, the
 * door's count on level 2 and a value label with an unknown name, by driving the same Host. Each
 * test starts from JobTests.Fresh and reuses its helpers, so it shares the static state that keeps
 * the assembly's tests running one at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules and branches that the jobs rest on.
/// </summary>
public class RuleTests
{
    [Fact]
    public void JumpDoesNothingWhenLockedInTheAirOnTarOrWhileSticky()
    {
        Host host = JobTests.Fresh();
        Rigidbody body = host.level.body;
        // While locked, neither the stick nor a jump changes the velocity over two frames.
        host.Do("lock 1");
        host.Do("move 1 0");
        host.Do("jump");
        host.Do("tick 2");
        Assert.Equal(new Vector3(), body.velocity);
        host.Do("lock 0");
        host.Do("move 0 0");
        host.Do("jump");
        host.Do("tick 1");
        host.Do("jump");
        host.Do("tick 1");
        // The second jump comes one frame into the air, so gravity lowers the speed below 7 and no
        // new push is added.
        Assert.True(body.velocity.y < 7);
        host.Do("tick 100");
        host.Do("enter Tar");
        host.Do("jump");
        host.Do("tick 1");
        Assert.Equal(0, body.velocity.y);
        // Back on the ground but still sticky, then dry again.
        host.Do("exit Tar");
        host.Do("enter Environment");
        host.Do("jump");
        host.Do("tick 1");
        Assert.Equal(0, body.velocity.y);
        // 80 frames, 1.6 s, let the stickiness wear off, after which the jump gives 7 again.
        host.Do("tick 80");
        host.Do("jump");
        host.Do("tick 1");
        Assert.Equal(7, body.velocity.y, 4);
    }

    [Fact]
    public void ZoomStopsAtItsLimits()
    {
        Host host = JobTests.Fresh();
        // Each step moves the offset by 1.5 in y and 3 in z; the check before a step lets it
        // reach 0.5 and 11.
        Zoom(host, 1, 6);
        // Three of the six steps take the offset from (0, 5, -7) to (0, 0.5, 2), and the other
        // three are refused.
        JobTests.Near(host.level.ball.transform.position + new Vector3(0, 0.5f, 2), host.level.view.position);
        Zoom(host, -1, 10);
        // Seven of the ten steps take it from (0.5, 2) out to (11, -19).
        JobTests.Near(host.level.ball.transform.position + new Vector3(0, 11, -19), host.level.view.position);
    }

    /// <summary>
    /// Each scroll gets its own frame, and the final 200 frames let the camera settle on the new
    /// offset.
    /// </summary>
    private static void Zoom(Host host, int way, int steps)
    {
        for (int i = 0; i < steps; i++)
        {
            host.Do("scroll " + way);
            host.Do("tick 1");
        }
        host.Do("tick 200");
    }

    [Fact]
    public void TheSecondLevelOpensItsDoorAtTheThirdCrystalTakenThere()
    {
        Host host = JobTests.Fresh();
        // The finish and Start_Level lead to level 2, whose counter already shows 3.
        host.Do("enter Finish");
        host.Do("click Start_Level");
        host.Do("tick 1");
        host.Do("enter Collectible");
        host.Do("enter Collectible");
        Assert.False(JobTests.Played(host, "door"));
        host.Do("enter Collectible");
        Assert.Equal("6", host.level.counter.text);
        // The door waits for the third crystal taken on this level, when the counter reads 6.
        Assert.True(JobTests.Played(host, "door"));
    }

    [Fact]
    public void ACounterForAnUnknownNameShowsMinusOneAndIgnoresOtherValues()
    {
        Host host = JobTests.Fresh();
        GameObject label = new GameObject("Score Label");
        Text text = label.AddComponent<Text>();
        // The new label is pointed at the level's GameManager but asks for the name score, which
        // the counter does not use.
        FieldController field = label.AddComponent<FieldController>();
        field.gameManager = host.level.gameManager;
        field.valueName = "score";
        host.Do("tick 1");
        Assert.Equal("-1", text.text);
        host.Do("enter Collectible");
        Assert.Equal("-1", text.text);
        // The crystal moves the level's own counter to 1 while this label stays at -1.
        Assert.Equal("1", host.level.counter.text);
    }
}
