/*
 * Tracks one hero level regeneration run, with a start time, an optional end time, step counters
 * and a success flag, all publicly settable.
 */
using System;

namespace Epic.DataCommon.Types {
    public class RegenerateHeroesLevel {
        #region Ctor
        /// <summary>
        /// Begins a run now in UTC: in progress, at step 0 of totalSteps, with no end time and not
        /// yet successful.
        /// </summary>
        public RegenerateHeroesLevel(int totalSteps) :
            this( isInProgress: true, starTime: DateTime.UtcNow, endTime: null, currentStep: 0, totalSteps: totalSteps, isSuccess: false ) {
        }

        public RegenerateHeroesLevel( Boolean isInProgress, DateTime starTime, DateTime? endTime, int currentStep, int totalSteps, Boolean isSuccess ) {
            IsInProgress = isInProgress;
            StarTime = starTime;
            EndTime = endTime;
            CurrentStep = currentStep;
            TotalSteps = totalSteps;
            IsSuccess = isSuccess;
        }
        #endregion

        #region Public properties
        public Boolean IsInProgress { get; set; }
        public DateTime StarTime { get; set; }
        /// <summary>
        /// Null until an end time is set; the short constructor leaves it null.
        /// </summary>
        public DateTime? EndTime { get; set; }
        public Int32 CurrentStep { get; set; }
        public Int32 TotalSteps { get; set; }
        public Boolean IsSuccess { get; set; }
        #endregion
    }
}
