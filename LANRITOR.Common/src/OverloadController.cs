/*
 * Counts errors in fixed, consecutive time windows and reports when the count puts the controller
 * into or out of an overloaded state. Both IncrementCounter and the IsInOverloadState getter first
 * roll the window forward to the current time, so even reading the state can change it and raise
 * OverloadStateChanged. Exceeding the overload threshold within one window switches overload on.
 * Closing a window below the normal threshold, or skipping more than one window, switches it off.
 */
using System;

namespace LANRITOR.Common
{
    public class OverloadStateChangedEventArgs : EventArgs
    {
        private bool isInOverloadedState;

        public bool IsInOverloadedState
        {
            get { return isInOverloadedState; }
            set { isInOverloadedState = value; }
        }

        public OverloadStateChangedEventArgs(bool isInOverloadedState)
        {
            this.isInOverloadedState = isInOverloadedState;
        }
    }

    public class OverloadController
    {
        private int numberOfErrorsInWindow;
        private int numberOfErrorsInPreviousWindow;
        private int overloadThreshold;
        private int normalModeThreshold;
        private TimeSpan interval;
        private bool isInOverloadState;
        private DateTime windowStartTime;

        public int OverloadThreshold
        {
            get { return overloadThreshold; }
            set { overloadThreshold = value; }
        }
        public int NormalModeThreshold
        {
            get { return normalModeThreshold; }
            set { normalModeThreshold = value; }
        }
        public TimeSpan Interval
        {
            get { return interval; }
            set { interval = value; }
        }

        public bool IsInOverloadState
        {
            get
            {
                UpdateState();
                return isInOverloadState;
            }
        }
        public void IncrementCounter()
        {
            UpdateState();
            // The check follows the increment, so with a threshold of 1000 the 1001st error in one
            // window turns overload on.
            numberOfErrorsInWindow++;
            if (numberOfErrorsInWindow > overloadThreshold)
            {
                ChangeState(true);
            }
        }
        /// <summary>
        /// Raises the event only when the value actually changes, so repeated calls with the same
        /// state are silent.
        /// </summary>
        private void ChangeState(bool currentState){
            if (isInOverloadState != currentState)
            {
                isInOverloadState = currentState;
                OnOverloadStateChange();
            }
        }

        /// <summary>
        /// Handlers run synchronously inside IncrementCounter or the IsInOverloadState getter, on
        /// the caller's thread.
        /// </summary>
        public event OverloadStateChangedHandler OverloadStateChanged;

        protected void OnOverloadStateChange()
        {
            if (this.OverloadStateChanged != null)
            {
                OverloadStateChanged(this, new OverloadStateChangedEventArgs(isInOverloadState));
            }
        }

        private void UpdateState()
        {
            long ticksElapsed;
            // Counts whole intervals since the window start. With a one-minute interval and 150
            // seconds elapsed, floor(2.5) gives 2.
            ticksElapsed = (long)Math.Floor((double)DateTime.UtcNow.Subtract(windowStartTime).Ticks / interval.Ticks);
            // Advancing by whole intervals keeps windows aligned to construction time rather than
            // to the last call. In the 150-second example, the start moves forward 120 seconds.
            windowStartTime = windowStartTime.AddTicks(ticksElapsed * interval.Ticks);
            if (ticksElapsed == 0)
            {
                //We are still in the same window
            }
            else if (ticksElapsed == 1)
            {
                // From the last window to the current window
                numberOfErrorsInPreviousWindow = numberOfErrorsInWindow;
                // Overload switches off only below the normal threshold. With thresholds of 1000
                // and 750, a closed window with 800 errors keeps overload on.
                if (numberOfErrorsInPreviousWindow < normalModeThreshold)
                {
                    ChangeState(false);
                }
                
                numberOfErrorsInWindow = 0;
            }
            else
            {
                // From a period greater than window size to the current window
                numberOfErrorsInPreviousWindow = 0;
                // The previous count was just set to zero, so overload always clears here unless
                // the normal threshold is zero or less.
                if (numberOfErrorsInPreviousWindow < normalModeThreshold)
                {
                    ChangeState(false);
                }
                numberOfErrorsInWindow = 0;
            }

        }
        public OverloadController(int overloadThreshold, int normalModeThreshold, TimeSpan interval)
        {
            isInOverloadState = false;

            this.overloadThreshold = overloadThreshold;
            this.normalModeThreshold = normalModeThreshold;
            this.interval = interval;

            // The first window starts at construction.
            windowStartTime = DateTime.UtcNow;
        }
    }
}
