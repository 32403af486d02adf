/*
 * Tests the Level scene's hazards: an enemy that turns, walks and shoots; time slowing while a
 * bullet crosses a zone; spikes; a pounder; a moving blade, block and spinner; the R crate reset;
 * and a dialog that pauses time. Each test places the player, advances whole frames through Play,
 * and checks positions, the bullet count, Time values or whether Scenes.player is gone.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class DangerTests : Game
{
    /// <summary>
    /// Counts only bullets whose objects are active and still in Engine.objects, because the stub's
    /// FindObjectsOfType skips the rest.
    /// </summary>
    static int Bullets => Object.FindObjectsOfType<Bullet>().Length;

    [Fact]
    public void EnemyInRangeFacesWalksAndShootsABulletThatKills()
    {
        Load("Level");
        var enemy = Find("Enemy").transform;
        Player.position = new Vector3(40, 1, 59);
        Play("1");
        Assert.Equal(1, enemy.forward.x, 3);
        Assert.Equal(1, Bullets);
        // Thirty steps in all are enough for the enemy to pass x 34.4 and for its bullet to remove
        // the player.
        Play("29");
        Assert.True(enemy.position.x > 34.4f);
        Assert.True(Scenes.player == null);
    }

    [Fact]
    public void EnemyOutOfRangeNeitherWalksNorShootsAndBulletsGoAfterTenSeconds()
    {
        Load("Level");
        var enemy = Find("Enemy").transform;
        Play("50");
        Assert.Equal(0, Bullets);
        Player.position = new Vector3(40, 1, 59);
        Play("1");
        Player.position = Vector3.up;
        // The bullet from the single in-range step has lived 491 steps (9.82 at 0.02 each), so it
        // must still exist. Twenty more steps make 511 (10.22), past the ten seconds the test name
        // gives.
        Play("490");
        Assert.Equal(1, Bullets);
        // Only that one step moved the enemy, leaving it 0.02 past the 34 that the healed-enemy
        // test keeps.
        Assert.Equal(34.02, enemy.position.x, 2);
        Play("20");
        Assert.Equal(0, Bullets);
    }

    [Fact]
    public void HealedEnemyStaysQuietAndADiveDisablesIt()
    {
        Load("Level");
        var enemy = Find("Enemy").GetComponent<Enemy>();
        Find("HealScrew").GetComponent<Screwable>().screw();
        Player.position = new Vector3(40, 1, 59);
        Play("60");
        Assert.Equal(0, Bullets);
        Assert.Equal(34, enemy.transform.position.x, 3);
        Player.position = new Vector3(34, 3, 59);
        Play("1 Dive");
        Play("30");
        Assert.False(enemy.enabled);
    }

    [Fact]
    public void TimeRunsSlowWhileABulletCrossesTheZone()
    {
        Load("Level");
        Player.position = new Vector3(25, 1, 59);
        var scales = new List<float>();
        for (int i = 0; i < 100; i++)
        {
            Play("1");
            scales.Add(Time.timeScale);
        }
        // This is an exact float comparison, so the zone's scale must be 0.3f itself.
        Assert.Contains(0.3f, scales);
        Assert.Equal(1, scales.Last());
        Load("Level");
        Player.position = new Vector3(25, 1, 59);
        // Steps at most 100 times until the scale first drops, then removes every bullet. Two
        // steps later the scale must be back to 1, tying the slowdown to a bullet being present.
        for (int i = 0; i < 100 && Time.timeScale == 1; i++)
        {
            Play("1");
        }
        Assert.Equal(0.3f, Time.timeScale);
        foreach (var bullet in Object.FindObjectsOfType<Bullet>())
        {
            Object.Destroy(bullet.gameObject);
        }
        Play("2");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void SolidAndTriggerSpikesDestroyThePlayer()
    {
        Load("Level");
        Player.position = new Vector3(45, 2.5f, 56);
        Play("20");
        Assert.True(Scenes.player == null);
        Load("Level");
        Player.position = new Vector3(45, 1, 62);
        Play("2");
        Assert.True(Scenes.player == null);
    }

    [Fact]
    public void PounderWaitsPoundsAndDestroysOnlyAGroundedPlayer()
    {
        Load("Level");
        var head = Find("PounderHead").transform;
        Player.position = new Vector3(55, 4, 59);
        Play("5");
        Assert.True(Scenes.player != null);
        Play("40");
        Assert.Equal(4, head.position.y, 3);
        Assert.True(Scenes.player != null);
        Play("25");
        Assert.Equal(1, head.position.y, 3);
        Assert.True(Scenes.player == null);
        Play("30");
        Assert.InRange(head.position.y, 1.1f, 2);
    }

    [Fact]
    public void MovingDangerGoesToItsEndAndBackSpinning()
    {
        Load("Level");
        var blade = Find("Blade").transform;
        Play("25");
        // The positions fit 6 units per second: z 59 at step 25, 62 at step 50 and 56 at step 100,
        // so each way along 56 to 62 takes about a second.
        Assert.Equal(59, blade.position.z, 1);
        Assert.Equal(-1, blade.forward.z, 2);
        Play("25");
        Assert.Equal(62, blade.position.z, 1);
        Play("50");
        Assert.Equal(56, blade.position.z, 1);
    }

    [Fact]
    public void BlockGoesUpAndDownSpinnerTurnsAndRPutsTheCrateBack()
    {
        Load("Level");
        var block = Find("MovingBlock").transform;
        var spinner = Find("Spinner").transform;
        Play("100");
        Assert.Equal(2.96, block.position.y, 2);
        Play("100");
        Assert.Equal(1, block.position.y, 1);
        var forward = spinner.forward;
        Play("50");
        // A dot product near 0 means the spinner's forward has turned a quarter turn, in either
        // direction, within 50 steps.
        Assert.Equal(0, Vector3Dot(forward, spinner.forward), 2);
        var crate = Find("Crate").GetComponent<Rigidbody>();
        crate.velocity = Vector3.up;
        Play("1 R");
        Assert.Equal(new Vector3(13, 0.5f, 62), crate.transform.position);
        Assert.Equal(Vector3.zero, crate.velocity);
    }

    static float Vector3Dot(Vector3 a, Vector3 b)
    {
        return a.x * b.x + a.y * b.y + a.z * b.z;
    }

    [Fact]
    public void DelayedDialogStopsTimeUntilJump()
    {
        Load("Level");
        Find("Screw").GetComponent<Screwable>().screwFirst();
        Play("45");
        Assert.Null(Object.FindObjectOfType<Dialog>());
        Play("10");
        var t = Time.time;
        Play("10");
        Assert.Equal(t, Time.time);
        Play("1 Jump");
        Play("5");
        Assert.True(Time.time > t);
        Assert.Null(Object.FindObjectOfType<Dialog>());
        Assert.NotNull(Find("Hint"));
    }
}
