/*
 * Describes how the first scan and the later scans of an acquisition start. Each constructor pairs
 * one first-scan start (Immediate, Mover or Trigger) with one later-scan start (Time, Mover count
 * or Trigger), which gives nine combinations. Only the fields for the chosen pair are set; the
 * other references and nullable numbers stay null. Setup objects passed in must be non-null, but
 * the numeric spacings are taken unchecked.
 */
using System;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data;

public class ScanConfiguration
{
    public FirstScanStartType FirstScanStartType { get; }
    /// <summary>
    /// Set only when FirstScanStartType is Mover, just as TriggerFirstScanSetup is set only for
    /// Trigger; with Immediate, both stay null.
    /// </summary>
    public MoverFirstScanSetup MoverFirstScanSetup { get; }
    public TriggerScanSetup TriggerFirstScanSetup { get; }
    public SubsequentScanStart SubsequentScanStart { get; }
    /// <summary>
    /// Non-null only when SubsequentScanStart is Time.
    /// </summary>
    public double? TimeBetweenScans { get; }
    /// <summary>
    /// Non-null only when SubsequentScanStart is Mover.
    /// </summary>
    public int? CountBetweenScans { get; }
    public TriggerScanSetup TriggerSubsequentScanSetup { get; }

    /// <summary>
    /// The three single-argument constructors start the first scan immediately. They differ only by
    /// argument type, so a literal 5 picks the count form and 5.0 picks the time form.
    /// </summary>
    public ScanConfiguration(double timeBetweenScans)
    {
        FirstScanStartType = FirstScanStartType.Immediate;
        TimeBetweenScans = timeBetweenScans;
        SubsequentScanStart = SubsequentScanStart.Time;
    }

    public ScanConfiguration(int countBetweenScans)
    {
        FirstScanStartType = FirstScanStartType.Immediate;
        CountBetweenScans = countBetweenScans;
        SubsequentScanStart = SubsequentScanStart.Mover;
    }

    public ScanConfiguration(TriggerScanSetup triggerSubsequentScanSetup)
    {
        FirstScanStartType = FirstScanStartType.Immediate;
        TriggerSubsequentScanSetup =
            triggerSubsequentScanSetup ?? throw new ArgumentNullException(nameof(triggerSubsequentScanSetup));
        SubsequentScanStart = SubsequentScanStart.Trigger;
    }

    /// <summary>
    /// A mover-started first scan; as above, the int and double overloads differ only in the
    /// spacing argument's type.
    /// </summary>
    public ScanConfiguration(MoverFirstScanSetup moverFirstScanSetup, double timeBetweenScans)
    {
        MoverFirstScanSetup = moverFirstScanSetup ?? throw new ArgumentNullException(nameof(moverFirstScanSetup));
        FirstScanStartType = FirstScanStartType.Mover;
        TimeBetweenScans = timeBetweenScans;
        SubsequentScanStart = SubsequentScanStart.Time;
    }

    public ScanConfiguration(MoverFirstScanSetup moverFirstScanSetup, int countBetweenScans)
    {
        MoverFirstScanSetup = moverFirstScanSetup ?? throw new ArgumentNullException(nameof(moverFirstScanSetup));
        FirstScanStartType = FirstScanStartType.Mover;
        CountBetweenScans = countBetweenScans;
        SubsequentScanStart = SubsequentScanStart.Mover;
    }

    public ScanConfiguration(MoverFirstScanSetup moverFirstScanSetup, TriggerScanSetup triggerSubsequentScanSetup)
    {
        MoverFirstScanSetup = moverFirstScanSetup ?? throw new ArgumentNullException(nameof(moverFirstScanSetup));
        FirstScanStartType = FirstScanStartType.Mover;
        TriggerSubsequentScanSetup =
            triggerSubsequentScanSetup ?? throw new ArgumentNullException(nameof(triggerSubsequentScanSetup));
        SubsequentScanStart = SubsequentScanStart.Trigger;
    }

    /// <summary>
    /// A trigger-started first scan, with the same three choices for later scans.
    /// </summary>
    public ScanConfiguration(TriggerScanSetup triggerFirstScanSetup, double timeBetweenScans)
    {
        TriggerFirstScanSetup = triggerFirstScanSetup ?? throw new ArgumentNullException(nameof(triggerFirstScanSetup));
        FirstScanStartType = FirstScanStartType.Trigger;
        TimeBetweenScans = timeBetweenScans;
        SubsequentScanStart = SubsequentScanStart.Time;
    }

    public ScanConfiguration(TriggerScanSetup triggerFirstScanSetup, int countBetweenScans)
    {
        TriggerFirstScanSetup = triggerFirstScanSetup ?? throw new ArgumentNullException(nameof(triggerFirstScanSetup));
        FirstScanStartType = FirstScanStartType.Trigger;
        CountBetweenScans = countBetweenScans;
        SubsequentScanStart = SubsequentScanStart.Mover;
    }

    public ScanConfiguration(TriggerScanSetup triggerFirstScanSetup, TriggerScanSetup triggerSubsequentScanSetup)
    {
        TriggerFirstScanSetup = triggerFirstScanSetup ?? throw new ArgumentNullException(nameof(triggerFirstScanSetup));
        FirstScanStartType = FirstScanStartType.Trigger;
        TriggerSubsequentScanSetup =
            triggerSubsequentScanSetup ?? throw new ArgumentNullException(nameof(triggerSubsequentScanSetup));
        SubsequentScanStart = SubsequentScanStart.Trigger;
    }
}
