namespace Rendalor.SDK.Common.QRCode.Masking.Scoring
{
    /// <summary>
    /// Enumeration of mask patters penalty rules.
    /// </summary>
    internal enum PenaltyRules
    {
        /// <summary>
        /// Rule 1-1 : When there are five consecutive cells of the same color in a row or column.
        /// </summary>
        Rule01 = 1,

        /// <summary>
        /// Rule 2-1 : When a module has got adjacent blocks of same colors.
        /// </summary>
        Rule02 = 2,

        /// <summary>
        /// Rule 3-1 : When a pattern similar to the following occurs in horizontal or vertical.
        /// </summary>
        Rule03 = 3,

        /// <summary>
        /// Rule 4-1 : When the occupancy rate of dark modules occupying the whole matrix is not 50 percent.
        /// </summary>
        Rule04 = 4
    }
}
