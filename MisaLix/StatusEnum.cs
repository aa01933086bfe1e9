namespace MisaLix
{
    /// <summary>
    /// State of the running process: camera angle, drift alignment (altitude, azimuth, King),
    /// PE measure, guiding and its calibration, and the beta test pulse.
    /// </summary>
    public enum StatusEnum
    {
        None,
        AngleNotMeasured,
        MeasuringAngle,
        AngleMeasured,
        AltMissAlignNotMeasured,
        MeasuringAltMissAlign,
        AltMissAlignMeasured,
        AltGuiding2StartPoint,
        MeasuringAzmtMissAlign,
        AzmtMissAlignMeasured,
        AzmtGuiding2StartPoint,
        MeasuringKing,
        KingMeasured,
        KingGuiding2StartPoint,
        MeasuringPE,
        Calibrate,
        Guiding,
        NoGuiding,
        Guide2Center,
        BetaTesting
    }

    /// <summary>
    /// Process chosen with the buttons of the left panel; the action button starts and stops it.
    /// </summary>
    public enum ProccessEnum
    {
        None,
        Calibrate,
        Align,
        Autoguide,
        PEMeassure
    }
}
