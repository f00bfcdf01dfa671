/*
 * Gathers what the touchscreen needs about one method into a set of DTOs: the id and name, the
 * details, and eight workflow screens from loading through cleaning to reinstalling. One
 * constructor derives all of these from a method model and asks a helper for each screen in turn,
 * while the other takes ready-made DTOs as they are. Equality first compares the cached hash,
 * which is combined from the same ten parts, and then checks each of the ten parts in a way that
 * allows for nulls.
 */
using System;
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrMethod;
using Trios.Bqr.TouchscreenLink.Handlers.GetMethodDetails;
using Trios.Bqr.TouchscreenLink.Handlers.GetMethods;
using Trios.Bqr.TouchscreenLink.Handlers.SampleWorkflowScreenInformation;
using Trios.Bqr.TouchscreenLink.Shared;

namespace Trios.Bqr.TouchscreenLink.Handlers.GetRheoGuideDtoBundle
{
    public sealed class MethodDtoBundle : IEquatable<MethodDtoBundle>
    {
        /// <summary>
        /// Caches the hash built from all ten properties, filled on the first GetHashCode call.
        /// </summary>
        private int?                                               _hashCode;

        /// <summary>
        /// procedure and geometryImageId come from the caller rather than the model, and they go
        /// only into MethodDetails.
        /// </summary>
        public MethodDtoBundle(BqrMethodModel  methodModel, IImmutableList<string> procedure, string geometryImageId)
        {
            // Only the model's Id and Name go into the summary DTO, while description and geometry
            // go into the details below.
            Method = new MethodDTO(methodModel.Id, methodModel.Name);
            MethodDetails = new MethodDetailsDTO(methodModel.Description, methodModel.Geometry, procedure, geometryImageId);
            // The workflow is read once and each screen DTO is looked up from it by its
            // WorkflowScreen value, so the eight screen properties map one-to-one onto LoadSample,
            // TrimSample, VerifyLoad, Clean1 to Clean4 and Reinstall.
            var workFlow = methodModel.Workflow;
            LoadScreen = WorkflowScreenHelper.GetWorkflowScreenDtoFromWorkflow(workFlow, WorkflowScreen.LoadSample);
            TrimScreen = WorkflowScreenHelper.GetWorkflowScreenDtoFromWorkflow(workFlow, WorkflowScreen.TrimSample);
            VerifyScreen = WorkflowScreenHelper.GetWorkflowScreenDtoFromWorkflow(workFlow, WorkflowScreen.VerifyLoad);
            Clean1Screen = WorkflowScreenHelper.GetWorkflowScreenDtoFromWorkflow(workFlow, WorkflowScreen.Clean1);
            Clean2Screen = WorkflowScreenHelper.GetWorkflowScreenDtoFromWorkflow(workFlow, WorkflowScreen.Clean2);
            Clean3Screen = WorkflowScreenHelper.GetWorkflowScreenDtoFromWorkflow(workFlow, WorkflowScreen.Clean3);
            Clean4Screen = WorkflowScreenHelper.GetWorkflowScreenDtoFromWorkflow(workFlow, WorkflowScreen.Clean4);
            ReinstallScreen = WorkflowScreenHelper.GetWorkflowScreenDtoFromWorkflow(workFlow, WorkflowScreen.Reinstall);        
        }

        /// <summary>
        /// Assigns each argument unchanged with no null checks, so any part may be null, and Equals
        /// and GetHashCode allow for that.
        /// </summary>
        public MethodDtoBundle(MethodDTO method, MethodDetailsDTO methodDetails, WorkflowScreenDTO loadScreen, WorkflowScreenDTO trimScreen, WorkflowScreenDTO verifyScreen, WorkflowScreenDTO clean1Screen, WorkflowScreenDTO clean2Screen, WorkflowScreenDTO clean3Screen, WorkflowScreenDTO clean4Screen, WorkflowScreenDTO reinstallScreen)
        {
            Method = method;
            MethodDetails = methodDetails;
            LoadScreen = loadScreen;
            TrimScreen = trimScreen;
            VerifyScreen = verifyScreen;
            Clean1Screen = clean1Screen;
            Clean2Screen = clean2Screen;
            Clean3Screen = clean3Screen;
            Clean4Screen = clean4Screen;
            ReinstallScreen = reinstallScreen;
        }

        public MethodDTO Method { get; private set; }

        public MethodDetailsDTO MethodDetails { get; private set; }

        public WorkflowScreenDTO LoadScreen { get; private set; }

        public WorkflowScreenDTO TrimScreen { get; private set; }

        public WorkflowScreenDTO VerifyScreen { get; private set; }

        public WorkflowScreenDTO Clean1Screen { get; private set; }

        public WorkflowScreenDTO Clean2Screen { get; private set; }

        public WorkflowScreenDTO Clean3Screen { get; private set; }

        public WorkflowScreenDTO Clean4Screen { get; private set; }

        public WorkflowScreenDTO ReinstallScreen { get; private set; }

        #region IEquatable
        public bool Equals(MethodDtoBundle other)
        {
            // After the hash shortcut, each of the ten properties must match: two nulls count as
            // equal, a null and a non-null do not, and two non-nulls defer to the DTO's own
            // Equals. For example, two bundles that differ only in Clean3Screen fail at that term,
            // or earlier at the hash, even though Method and MethodDetails agree.
            return other is object && GetHashCode().Equals(other.GetHashCode())
                && ((this.Method != null && other.Method != null && this.Method.Equals(other.Method))
                    || (this.Method == null && other.Method == null))
                && ((this.MethodDetails != null && other.MethodDetails != null && this.MethodDetails.Equals(other.MethodDetails))
                    || (this.MethodDetails == null && other.MethodDetails == null))
                && ((LoadScreen != null && LoadScreen.Equals(other.LoadScreen))
                    || (LoadScreen == null && other.LoadScreen == null)) 
                && ((TrimScreen != null && TrimScreen.Equals(other.TrimScreen))
                    || (TrimScreen == null && other.TrimScreen == null)) 
                && ((VerifyScreen != null && VerifyScreen.Equals(other.VerifyScreen))
                    || (VerifyScreen == null && other.VerifyScreen == null)) 
                && ((Clean1Screen != null && Clean1Screen.Equals(other.Clean1Screen))
                    || (Clean1Screen == null && other.Clean1Screen == null)) 
                && ((Clean2Screen != null && Clean2Screen.Equals(other.Clean2Screen))
                    || (Clean2Screen == null && other.Clean2Screen == null)) 
                && ((Clean3Screen != null && Clean3Screen.Equals(other.Clean3Screen))
                    || (Clean3Screen == null && other.Clean3Screen == null)) 
                && ((Clean4Screen != null && Clean4Screen.Equals(other.Clean4Screen))
                    || (Clean4Screen == null && other.Clean4Screen == null)) 
                && ((ReinstallScreen != null && ReinstallScreen.Equals(other.ReinstallScreen))
                    || (ReinstallScreen == null && other.ReinstallScreen == null));
        }

        public override bool Equals(object obj)
        {
            return obj is MethodDtoBundle objAsMethodDtoBundle
                   && Equals(objAsMethodDtoBundle);
        }

        public override int GetHashCode()
        {
            // Combines the ten properties in the same order that Equals compares them, and the
            // result is stored and never recomputed.
            return _hashCode ?? (_hashCode = HashCodeHelper.Combine(Method, MethodDetails, LoadScreen, TrimScreen, VerifyScreen, Clean1Screen, Clean2Screen, Clean3Screen, Clean4Screen, ReinstallScreen)).Value;
        }

        public static bool operator ==(MethodDtoBundle leftSide, MethodDtoBundle rightSide)
        {
           return leftSide is null ? rightSide is null : leftSide.Equals(rightSide);
        }

        public static bool operator !=(MethodDtoBundle leftSide, MethodDtoBundle rightSide)
        {
            return !(leftSide == rightSide);
        }
        #endregion
    }
}
