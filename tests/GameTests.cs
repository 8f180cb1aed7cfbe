/*
 * Checks the host's scene by feeding input lines to Frame and reading positions, velocities,
 * renderer flags and label texts afterwards. xUnit builds a new GameTests, and so a new Game that
 * sends Start again, for each test. Cursor and Input are static, so they are shared by every Game;
 * Frame clears Input, while the Cursor state is left as the last frame set it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Each test plays the host's scene frame by frame, as the program runs it.
public class GameTests
{
    private readonly Game g = new Game();

    private static Vector3 At(GameObject o) => o.transform.position;

    private static bool Shown(GameObject o) => o.GetComponent<Renderer>().enabled;

    private GameObject[] Tagged(string tag) => g.objects.Where(o => o.CompareTag(tag)).ToArray();

    /// <summary>
    /// The absolute differences of all three axes are added, so the total error must stay under
    /// 0.001: off by 0.0004 on two axes (0.0008) still passes.
    /// </summary>
    private static void Near(Vector3 expected, Vector3 actual) {
        Vector3 d = expected - actual;
        Assert.True(Mathf.Abs(d.x) + Mathf.Abs(d.y) + Mathf.Abs(d.z) < 0.001f, $"{expected} != {actual}");
    }

    private void Run(int frames) {
        for (int i = 0; i < frames; i++) {
            // An empty line is a full frame with physics and no input.
            g.Frame("");
        }
    }

    [Fact]
    public void StartHidesAllButTheLabels() {
        Assert.Equal("Count: 0 / 12", g.countText.text);
        Assert.Equal("Time: 0 seconds.", g.timeText.text);
        Assert.Equal("", g.winText.text);
        Assert.False(Shown(g.player) || Shown(g.bullet) || Cursor.visible);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    [Fact]
    public void VerticalPushesAlongTheFacing() {
        // Expects the first push to add 1 along z and the second, after the Mouse X=18 frame, 1
        // along x, so that turn faced the player to +x.
        g.Frame("Vertical=1");
        g.Frame("Mouse X=18");
        g.Frame("Vertical=1");
        Near(new Vector3(1, 0, 1), g.player.GetComponent<Rigidbody>().velocity);
    }

    [Fact]
    public void CameraKeepsItsOffsetAndCopiesTheTurn() {
        Vector3 offset = At(g.mainCamera) - At(g.player);
        g.Frame("Vertical=1,Horizontal=1,Mouse X=7");
        Run(3);
        Near(offset, At(g.mainCamera) - At(g.player));
        Assert.Equal(g.player.transform.rotation, g.mainCamera.transform.rotation);
    }

    [Fact]
    public void TimeCountsUpByTheFrameTime() {
        Run(3);
        // The expected text uses the same float additions, so the rounding of three 0.02 steps
        // matches where a literal 0.06 might not.
        Assert.Equal("Time: " + (0.02f + 0.02f + 0.02f) + " seconds.", g.timeText.text);
    }

    [Fact]
    public void EscapeOrPTogglesTheCursor() {
        g.Frame("Escape");
        Assert.True(Cursor.visible);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        g.Frame("P");
        Assert.False(Cursor.visible);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    [Fact]
    public void TouchingCountsAPickUpOnceAndAWallNever() {
        GameObject pickUp = Tagged("Pick Up")[0];
        // Centres at the same spot overlap, so the first Step reports the pick-up; after that it
        // is inactive and cannot count again.
        pickUp.transform.position = At(g.player);
        Run(2);
        Assert.False(pickUp.activeSelf);
        // At z 9.5 the player overlaps the wall at z 10 (0.5 * 2 < 1 + 1), and the count must stay
        // 1.
        g.player.transform.position = new Vector3(0, 0.5f, 9.5f);
        Run(1);
        Assert.Equal("Count: 1 / 12", g.countText.text);
    }

    [Fact]
    public void ShootingFiresOnceAndScoresUntilTheEdge() {
        Rigidbody rb = g.bullet.GetComponent<Rigidbody>();
        g.Frame("Vertical=1");
        g.Frame("Jump=0.5");
        Assert.False(Shown(g.bullet));
        Near(At(g.player) + Vector3.forward, At(g.bullet));

        Tagged("Pick Up")[0].transform.position = new Vector3(0, 0.5f, 5);
        // Expects a velocity of 20 along z, which is thrust 1000 times the fixed 0.02, so the
        // bullet moves 0.4 a frame and meets the pick-up at z 5 within the next ten frames.
        g.Frame("Jump=1");
        g.Frame("Jump=1");
        Assert.True(Shown(g.bullet));
        Near(new Vector3(0, 0, 20), rb.velocity);
        Run(10);
        Assert.Equal("Count: 1 / 12", g.countText.text);
        // The 0.3 bullet overlaps the wall at z 10 once its z passes 9.35 (|dz| * 2 < 0.3 + 1).
        Run(12);
        Assert.False(Shown(g.bullet));
        Near(At(g.player) + Vector3.forward, At(g.bullet));

        // With the walls gone, the field's edge still brings the bullet back.
        foreach (GameObject wall in Tagged("Wall")) {
            wall.SetActive(false);
        }
        g.Frame("Mouse X=18");
        // This frame has no physics step, so the shot gets its velocity in the following frame.
        g.Frame("Mouse0", false);
        g.Frame("");
        Near(new Vector3(20, 0, 0), rb.velocity);
        Run(26);
        Assert.False(Shown(g.bullet));
        Near(At(g.player) + g.player.transform.rotation * Vector3.forward, At(g.bullet));
    }

    [Fact]
    public void TwelveWinsAndStopsTheTime() {
        // The pick-ups also overlap each other, yet the count must end at exactly 12.
        foreach (GameObject pickUp in Tagged("Pick Up")) {
            pickUp.transform.position = At(g.player);
        }
        Run(4);
        Assert.Equal("Count: 12 / 12", g.countText.text);
        Assert.Equal("You have won! Your time is 0.02 seconds!", g.winText.text);
        // The time stays at one frame's 0.02 through all four frames, so it stopped on the winning
        // frame.
        Assert.Equal("Time: 0.02 seconds.", g.timeText.text);
    }

    [Fact]
    public void PickUpsSpinDriftAndTurnBackInward() {
        GameObject[] pickUps = Tagged("Pick Up");
        // Tagged keeps creation order, so index 4 starts at (-6, 0) and index 8 at (-6, 6).
        Quaternion start = pickUps[4].transform.rotation;
        Run(5);
        Assert.NotEqual(start, pickUps[4].transform.rotation);
        Assert.True(At(pickUps[4]).z > 0 && At(pickUps[8]).z < 6);

        // At z 9.5 and -9.5 each pick-up also overlaps a wall's box.
        pickUps[4].transform.position.z = 9.5f;
        pickUps[8].transform.position.z = -9.5f;
        Run(1);
        Assert.True(pickUps[4].GetComponent<Rigidbody>().velocity.z < 0);
        Assert.True(pickUps[8].GetComponent<Rigidbody>().velocity.z > 0);
    }
}
