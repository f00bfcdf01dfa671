/*
 * Holds a method as two parallel lists, step summary texts and step ids, and picks the part of it
 * to send. When the method's estimated size reaches the 1000-byte limit, GetMethodToSend drops the
 * leading steps up to one before the running step. Both lists are always cut at the same index so
 * entries stay paired.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen
{
    public class DHRMethod
    {
        private static readonly int MercuryCommsMailBoxSize = 1000;

        public List<string> StepSummaries;
        public List<Guid> StepIds;

        public DHRMethod(List<string> stepSummaries, List<Guid> stepIds)
        {
            StepSummaries = stepSummaries;
            StepIds = stepIds;
            if (StepSummaries == null)
            {
                StepSummaries = new List<string>();
            }
            if (StepIds == null)
            {
                StepIds = new List<Guid>();
            }
        }

        /// <summary>
        /// Estimate is 33 header bytes plus 20 per step plus each summary's UTF-8 length, e.g. 10
        /// summaries of 50 bytes give 33+200+500=733, which fits since it must be strictly under
        /// 1000.
        /// </summary>
        private bool FitsInMercuryMailBox
        {
            get
            {
                var headerSize = 33;
                var sizePerStep = 20;
                var nSteps = StepSummaries.Count;
                var byteCount = 0;
                foreach (var stepSummary in StepSummaries)
                {
                    byteCount += Encoding.UTF8.GetBytes(stepSummary).Length;
                }
                return (headerSize + (sizePerStep * nSteps) + byteCount) < MercuryCommsMailBoxSize;
            }
        }

        public void GetMethodToSend(Guid runningStepId, out int startIndex, out List<string> method, out List<Guid> stepIds)
        {
            // With no running step, or when everything fits, the whole method is sent.
            if (runningStepId.Equals(Guid.Empty) || FitsInMercuryMailBox)
            {
                startIndex = 0;
            }
            else
            {
                // A running step at index 5 gives start 4, keeping the preceding step; an id not
                // in the list gives -1, and Max turns -2 into 0.
                Int32 indexOfStepId = StepIds.IndexOf(runningStepId);
                startIndex = Math.Max((indexOfStepId - 1), 0);
            }
            method = StepSummaries.GetRange(startIndex, StepSummaries.Count - startIndex);
            stepIds = StepIds.GetRange(startIndex, StepIds.Count - startIndex);
        }

        public bool IsSameAs(DHRMethod method)
        {
            // Returns false on null; both lists must match element by element and in the same
            // order.
            return method != null && method.StepIds.SequenceEqual(StepIds) && method.StepSummaries.SequenceEqual(StepSummaries);
        }
    }
}
