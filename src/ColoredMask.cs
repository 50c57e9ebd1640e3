/// <summary>
/// The full-screen colour overlay: its alpha follows chaos, as the vignette's does.
/// </summary>
public class ColoredMask : VignettingMask {
}
