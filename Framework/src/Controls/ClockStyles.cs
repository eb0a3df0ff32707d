/*
 * Declares the option sets for the clock controls: colon shape, digit color, running mode, side,
 * text effect and 12- or 24-hour format, plus an internal list of control kinds usable only inside
 * this assembly.
 */
using System;
using Framework;

namespace Framework.Controls
{
    #region ControlType

    internal enum ControlType
    {
        Edit,
        Button,
        Label,
        PictureBox,
    }

    #endregion

    #region Enums

    /// <summary>
    /// Summary description for Enums.
    /// </summary>
    public enum ColonType
    {
        Circular,
        Rectangular
    };

    public enum DigitalColor
    {
        RedColor,
        BlueColor,
        GreenColor
    };

    public enum ClockType
    {
        Normal,
        End,
        DigitalClock,
        StopWatch,
        CountDown,
        Freeze,
        Clear
    };

    public enum LeftRight
    {
        /// <summary>
        /// Numbering starts at 1, so a default-initialized LeftRight value is 0, which matches no
        /// named member.
        /// </summary>
        Left = 1,
        Right = 2 
    };

    [FlagsAttribute()]
    public enum TextStyle
    {

        Text3D,
        Shadow,

    };

    public enum ClockFormat
    {
        TwentyFourHourFormat,
        TwelveHourFormat
    };

    #endregion
}
