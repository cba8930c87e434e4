namespace TORVILOR
{
    /// <summary>
    /// Static state shared by the whole game; it is never instantiated.
    /// </summary>
    public static class WJSound2D
    {
        // The game's sound is muted: the sound stays off after an ad
        public static bool Mute;
    }
}
