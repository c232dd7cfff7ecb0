/*
 * Plays the Logo splash through three wait lines and reads the printed screens: still transparent
 * at 0.5 s, nearly or fully white at 2 s, the SizeComparing menu at 5 s.
 */
using System.IO;
using Xunit;

public class LogoTest : SceneTest
{
    [Fact]
    public void SplashFadesInAndOutThenLoadsTheGame()
    {
        StringWriter screen = new StringWriter();
        Program.Run("Logo", new StringReader("wait 0.5\nwait 1.5\nwait 3\n"), screen);
        // Prints are separated by "=== ", so shots[1] to shots[3] follow the three waits.
        string[] shots = screen.ToString().Split("=== ");
        Assert.Contains("Logo [fill 1, white alpha 0]", shots[1]);
        Assert.Matches(@"Logo \[fill 1, white alpha 0\.9\d?\]|Logo \[fill 1, white\]", shots[2]);
        Assert.StartsWith("SizeComparing at 5 s", shots[3]);
        Assert.DoesNotContain("\nLogo ", shots[3]);
        Assert.Contains("Menu", shots[3]);
    }
}
