/*
 * Declares the script register numbers used when linking procedure scripts, and the linker
 * interface that turns a procedure, geometry, sample and instrument into a binary operation list.
 * The linker also exposes a base address, the VMT files, error strings and the step sequence list,
 * and takes its SuperTart database through a property that can only be set.
 */
using System.Collections.Generic;
using MathNet.Numerics.LinearAlgebra.Factorization;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ISLCode;
using CalroVex.ISLCode.ISLRecords;
using CalroVex.ISLCode.BinOp;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Utils;
using CalroVex.Vmb.ToolFactory;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    /// <summary>
    /// Each member is a fixed register number, and declaration order does not follow numeric order:
    /// OspAngle at 1120 comes before StepTermBits at 1080, and TimeReg1 at 821 comes after
    /// ArbyTimeBase at 1290.
    /// </summary>
    public enum ScriptRegDef
    {
        NextSeq = 509,
        ProcID = 510,
        StepID = 511,
        ZoneBits = 513,
        ZoneNum = 514,
        TestType = 517,
        PageName = 520,
        ZeroTimeBits = 548,
        MergeZones = 680,
        AcqFilter = 687,
        NormFRTMode = 690,
        TqFRTMode = 691,
        StrainWavePts = 700,
        ArbyEqnBase = 1200,
        ArbyTimeBase = 1290,
        TimeReg1 = 821,
        ActOptID = 840,
        GapLoadMode = 951,
        GapCloseDist = 953,
        GapRate = 956,
        GapForce = 957,
        GapForceRate = 958,
        GapMaxForce = 959,
        GapMaxRate = 960,
        GapMaxTime = 961,
        GapHenckyRate = 962,
        GapStartMode = 980,
        SkipFlag = 999,
        DelayTReg = 1002,
        ProcIndex = 1005,
        StepPoints = 1040,
        CurrPoint = 1041,
        StepDuration = 1042,
        SubPoints = 1044,
        CurrStep = 1050,
        CurrRepeat = 1053,
        RepeatProcReg = 1056,
        RepeatProcOp = 1057,
        RepeatProcValue = 1058,
        OspDMAFlag = 1119,
        OspAngle = 1120,
        /// <summary>
        /// The termination and equilibration groups each span six consecutive numbers, 1080 to 1085
        /// and 1086 to 1091, laid out as bits, four variables and a value.
        /// </summary>
        StepTermBits = 1080,
        StepTermVar1 = 1081,
        StepTermVar2 = 1082,
        StepTermVar3 = 1083,
        StepTermVar4 = 1084,
        StepTermValue = 1085,
        StepEquilBits = 1086,
        StepEquilVar1 = 1087,
        StepEquilVar2 = 1088,
        StepEquilVar3 = 1089,
        StepEquilVar4 = 1090,
        StepEquilValue = 1091,
        Decimation = 1173
    }

    #region IScriptLinker Interface

    public interface IScriptLinker : IIslLinker
    {
        BinOpList BuildProcScript(IProcedure proc, IGeometry geom, Sample sample, ITartInstrument tartInstr);

        int BaseAddr { get; set; }
        List<IVMTFile> VMTFiles { get; }

        /// <summary>
        /// Callers can supply the database here but cannot read it back through this interface.
        /// </summary>
        ISuperTartDB SuperTart { set; }

        void UpdateProcScalars(IProcedure p);

        List<string> ErrorStrings { get; }
        List<int> StepSeqList { get; }
    }

    #endregion IScriptLinker Interface


}
