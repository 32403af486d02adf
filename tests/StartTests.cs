/*
 * Tests the Title scene's fade, text and logo, and the player's basics in Level: walking, jumping,
 * the following camera and falling out. Frame counts are steps of 0.02 passed to Program.Play.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StartTests : Game
{
    [Fact]
    public void TitleFadesInRevealsTheSentenceAndSlidesTheLogo()
    {
        Load("Title");
        Play("1");
        var image = Object.FindObjectOfType<RawImage>();
        var text = Object.FindObjectOfType<Text>();
        var logo = Find("Logo").transform;
        // After one step the text is eight space-separated groups of binary digits; the sentence
        // replaces it by step 65.
        Assert.Matches("^[01]+( [01]+){7}$", text.text);
        // At step 25 the alpha is half and the logo is still at y 0. By step 65 the image is clear
        // and the logo is moving, and by step 115 it rests at y 50.
        Play("24");
        Assert.Equal(0.5, image.color.a, 2);
        Assert.Equal(0, logo.position.y);
        Play("40");
        Assert.Equal(0, image.color.a);
        Assert.Equal("The world came loose. Screw it back together.", text.text);
        Assert.InRange(logo.position.y, 1, 49);
        Play("50");
        Assert.Equal(50, logo.position.y, 3);
    }

    [Fact]
    public void JumpOnTheTitleFadesOutOnceAndThenLoadsTheLevel()
    {
        Load("Title");
        Play("60");
        Play("1 Jump");
        // A second FadeTo, aimed at another scene, must not take effect, so the scene that loads
        // is still Level.
        Object.FindObjectOfType<IntroFade>().FadeTo("Terrain");
        Play("25");
        Assert.Equal(0.5, Object.FindObjectOfType<RawImage>().color.a, 2);
        Play("29");
        Assert.Equal("Level", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void WalkingFollowsTheCameraStandsOnTheGroundAndStopsAtTheWall()
    {
        Load("Level");
        Play("100 Horizontal=1");
        Assert.Equal(3, Player.position.x, 3);
        Assert.Equal(1, Player.forward.x, 3);
        Play("50 Vertical=1");
        Assert.Equal(4.9, Player.position.z, 2);
        Assert.Equal(1, Player.position.y, 3);
        Assert.Equal(1, Player.forward.z, 3);
        // A rejected line returns false before any step, so the position must not change.
        Assert.False(Program.Play("50 Vertical=x"));
        Assert.Equal(4.9, Player.position.z, 2);
    }

    [Fact]
    public void JumpJumpsAgainOnceInTheAirUntilItLands()
    {
        Load("Level");
        var animator = Scenes.player.animator;
        var body = Scenes.player.GetComponent<Rigidbody>();
        Play("1 Jump");
        Play("10");
        Assert.True(Player.position.y > 1.5f);
        Assert.True(animator.GetBool("jumping"));
        Play("1 Jump");
        Assert.True(body.velocity.y > 7);
        Assert.True(animator.GetBool("doubleJumping"));
        Play("10");
        Play("1 Jump");
        // A third press in the air adds no boost. After landing, the double-jump flag clears and a
        // first jump works again.
        Assert.True(body.velocity.y < 7);
        Play("80");
        Assert.Equal(1, Player.position.y, 3);
        Assert.False(animator.GetBool("doubleJumping"));
        Play("1 Jump");
        Assert.True(body.velocity.y > 7);
    }

    [Fact]
    public void CameraRigFollowsThePlayerSmoothlyAndTheCameraLooksAtIt()
    {
        Load("Level");
        var rig = Find("CameraRig").transform;
        var camera = Find("Camera").transform;
        Play("30 Vertical=1");
        // After 30 steps the rig lags at least half a unit behind the player; after 100 more it
        // has caught up.
        Assert.InRange(rig.position.z, 0.5f, Player.position.z - 0.5f);
        Play("100");
        Assert.Equal(Player.position.z, rig.position.z, 2);
        var look = (Player.position - camera.position).normalized;
        Assert.Equal(look.y, camera.forward.y, 3);
        Assert.Equal(look.z, camera.forward.z, 3);
    }

    [Fact]
    public void FallingOutOfTheLevelDestroysThePlayerAndTheLevelStartsAgain()
    {
        Load("Level");
        Player.position = new Vector3(0, 1, 21);
        Play("60");
        Assert.True(Scenes.player == null);
        Assert.InRange(Find("DeathEffect(Clone)").transform.position.y, -10.5f, -9);
        Play("55");
        // Within 55 steps of the death, respawn puts the player at (0, 1, 0).
        Assert.Equal(Vector3.zero + Vector3.up, Player.position);
    }
}
