namespace AnimationOrTween
{
    /// <summary>
    /// Common direction definitions.
    /// </summary>

    public enum Direction
    {
        /// <summary>
        /// Reverse the current direction.
        /// </summary>

        Reverse = -1,

        /// <summary>
        /// Continue playing in the forward direction.
        /// </summary>

        Toggle = 0,

        /// <summary>
        /// Play the animation forward.
        /// </summary>

        Forward = 1,
    }

    /// <summary>
    /// What should the UIPlayAnimation/UIPlayTween do when the 'enable' condition is met?
    /// </summary>

    public enum EnableCondition
    {
        /// <summary>
        /// Do nothing. The target objects should already be enabled.
        /// </summary>

        DoNothing = 0,

        /// <summary>
        /// Enable the target objects if they are currently disabled.
        /// </summary>

        EnableThenPlay = 1,
    }

    /// <summary>
    /// What should the UIPlayAnimation/UIPlayTween do when the animation is over and it's time to 'disable' target objects?
    /// </summary>

    public enum DisableCondition
    {
        /// <summary>
        /// Do not disable anything after playback is finished.
        /// </summary>

        DoNotDisable = 0,

        /// <summary>
        /// Disable target objects after the animation finishes playing in reverse.
        /// Typically used in combination with "Play: Backward" and "On Finished: Disable" on a panel.
        /// </summary>

        DisableAfterReverse = -1,

        /// <summary>
        /// Disable target objects after the animation finishes playing forward.
        /// Typically used in combination with "Play: Forward" and "On Finished: Disable" on a panel.
        /// </summary>

        DisableAfterForward = 1,
    }
}
