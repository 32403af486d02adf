/*
 * Tests the Level scene's route: diving onto a screw, the elevator it enables, checkpoints, a
 * camera turn zone, an instruction prompt, a conveyor belt and the exit. Several tests call
 * screw() directly to skip the dive.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class WayTests : Game
{
    [Fact]
    public void DiveSnapsOverTheScrewAndScrewsItDown()
    {
        Load("Level");
        var screw = Find("Screw").GetComponent<Screwable>();
        Player.position = new Vector3(0.8f, 3, 24.5f);
        Play("1 Dive");
        // In the same step, the dive snaps the player from (0.8, 3, 24.5) to (0, 3, 26) above the
        // screw; the player then hangs at y 3 while screwing.
        Assert.Equal(new Vector3(0, 3, 26), Player.position);
        Play("15");
        Assert.Equal(3, Player.position.y, 1);
        Play("80");
        Assert.True(screw.isScrewed);
        Assert.Equal(-0.5, screw.transform.position.y, 1);
        Assert.Equal(1, Player.position.y, 1);
        Assert.True(Object.FindObjectOfType<Elevator>().enabled);
        Assert.NotNull(Object.FindObjectOfType<DelayedTrigger>());
    }

    [Fact]
    public void DiveOnTheGroundDoesNothingAndDivingOntoTheGroundGoesBackToWalking()
    {
        Load("Level");
        Play("1 Dive");
        Assert.False(Scenes.player.animator.GetBool("screwing"));
        Player.position = new Vector3(0, 3, 10);
        Play("1 Dive");
        Play("40");
        Assert.Equal(1, Player.position.y, 3);
        Play("10 Vertical=1");
        Assert.True(Player.position.z > 10.5f);
    }

    [Fact]
    public void ElevatorCarriesItsRiderOnlyOnceTheScrewEnablesIt()
    {
        Load("Level");
        var plank = Object.FindObjectOfType<Elevator>().transform;
        Player.position = new Vector3(0, 1, 41.5f);
        Play("50");
        Assert.Equal(41.5, plank.position.z, 3);
        Assert.Null(Player.parent);
        Find("Screw").GetComponent<Screwable>().screw();
        // Starting 0.2 above the ground, the player must land on the plank and become its child
        // within 10 steps; a jump detaches it again.
        Player.position = new Vector3(0, 1.2f, 41.5f);
        Play("10");
        Assert.Same(plank, Player.parent);
        Play("100");
        Assert.True(Player.position.z > 45);
        Assert.Equal(1.25, Player.position.y - plank.position.y, 2);
        Play("1 Jump");
        Play("2");
        Assert.Null(Player.parent);
    }

    [Fact]
    public void CheckpointBringsThePlayerBackWithItsScrewScrewedOnlyInItsOwnScene()
    {
        Load("Level");
        Find("Screw").GetComponent<Screwable>().screw();
        Player.position = new Vector3(0, 1, 28);
        Play("20 Vertical=1");
        Player.position = new Vector3(0, 1, 21);
        Play("150");
        // After the fall the player reappears near z 29 rather than at the start, and the screw is
        // still screwed.
        Assert.Equal(29, Player.position.z, 1);
        var screw = Find("Screw").GetComponent<Screwable>();
        Assert.True(screw.isScrewed);
        Assert.Equal(-0.5, screw.transform.position.y, 3);
        Assert.True(Object.FindObjectOfType<Elevator>().enabled);
        // Registers Level's scene entry under a second name. Loading that name starts at (0, 1, 0)
        // with the screw loose, so saved progress belongs to the scene name.
        SceneManager.scenes["Other"] = SceneManager.scenes["Level"];
        Load("Other");
        Play("1");
        Assert.Equal(Vector3.up, Player.position);
        Assert.False(Find("Screw").GetComponent<Screwable>().isScrewed);
    }

    [Fact]
    public void CameraTurnZoneTurnsTheRigAndWalkingFollowsIt()
    {
        Load("Level");
        var rig = Find("CameraRig").transform;
        Player.position = new Vector3(0, 1, 57);
        Play("10 Vertical=1");
        Play("60");
        Assert.Equal(1, rig.forward.x, 3);
        var x = Player.position.x;
        Play("20 Vertical=1");
        // After the turn, Vertical moves the player along +x, by 1.9 in 20 steps.
        Assert.Equal(x + 1.9, Player.position.x, 2);
    }

    [Fact]
    public void InstructionShowsWhileThePlayerIsInside()
    {
        Load("Level");
        var instruction = Object.FindObjectOfType<InstructionDialog>().instruction;
        Assert.False(instruction.activeSelf);
        Player.position = new Vector3(0, 1, 6);
        Play("2");
        Assert.True(instruction.activeSelf);
        Player.position = new Vector3(0, 1, 10);
        Play("2");
        Assert.False(instruction.activeSelf);
    }

    [Fact]
    public void BeltScrollsAndCarriesTheCrateAndThePlayerWhileOnIt()
    {
        Load("Level");
        var crate = Find("Crate").transform;
        var material = Find("BeltSurface").GetComponent<Renderer>().material;
        Player.position = new Vector3(14, 1, 58);
        Play("50");
        // One second on the belt scrolls the texture offset by 1 and moves the crate from 13,
        // where R puts it back, to 16.
        Assert.Equal(1, material.mainTextureOffset.y, 2);
        Assert.Equal(16, crate.position.x, 1);
        Assert.Equal(16.9, Player.position.x, 1);
        Play("100");
        // The player's x stays put over these 20 steps, so the player has left the belt.
        var x = Player.position.x;
        Play("20");
        Assert.Equal(x, Player.position.x, 3);
        Assert.Equal(18.5, crate.position.x, 1);
        Load("Level");
        crate = Find("Crate").transform;
        Player.position = new Vector3(14, 1, 58);
        Play("10");
        // Destroying the player must not stop the belt: the crate still reaches 13 + 20 × 0.02 × 3
        // = 14.2.
        Object.Destroy(Scenes.player.gameObject);
        Play("10");
        Assert.Equal(14.2, crate.position.x, 1);
    }

    [Fact]
    public void ExitFadesOutAndLoadsTheTitle()
    {
        Load("Level");
        Player.position = new Vector3(90, 1, 59);
        Play("55");
        // From (90, 1, 59) the player reaches the exit, and 55 steps cover the fade and the
        // loading of Title.
        Assert.Equal("Title", SceneManager.GetActiveScene().name);
    }
}
