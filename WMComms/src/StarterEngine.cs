using System;
using System.Threading;
using WMDatabase;

namespace WMComms
{
    /// <summary>
    /// Reads a registered parameter's value for a simulated starter (SimStarterManager.GetParamValue).
    /// </summary>
    public delegate int GetParamValueDelegate(RegisteredParameterID paramID, ParameterSet paramSet, int productCode, int modelIndex);
}

namespace SoftStarter
{
    /// <summary>
    /// States of the simulated soft starter.
    /// </summary>
    public enum StarterState
    {
        Ready,
        Rising,
        Running,
        Braking,
        Deccelerating,
        Resetting,
        Stopped,
        Tripped
    }

    /// <summary>
    /// A simulated soft starter: a start ramps the current up from the initial current and back
    /// down to the running current, a stop ramps it to zero, a trip drops it at once and holds
    /// the trip code until a reset. Currents are in percent of the motor's full load current,
    /// times in seconds.
    /// </summary>
    public class StarterEngine
    {
        public delegate void StarterStateChangeNotify(StarterState newState);
        public delegate void StarterCurrentChangeNotify(int newCurrent);

        public event StarterStateChangeNotify StarterStateChangeEvent;
        public event StarterCurrentChangeNotify StarterCurrentChangeEvent;

        private const int TickMilliseconds = 100;
        private const int RunningCurrent = 100;
        private const int DefaultInitialCurrent = 350;
        private const int ResetMilliseconds = 1000;

        private readonly object engineLock = new object();
        private readonly Timer timer;
        private StarterState state = StarterState.Ready;
        private int current;
        private int tripCode;
        private int fromCurrent, toCurrent, phaseTicks, phaseTick;
        private int endRampSeconds;

        /// <param name="address">The starter's address on the network; the engine itself does not need it.</param>
        public StarterEngine(int address)
        {
            timer = new Timer(OnTick, null, Timeout.Infinite, Timeout.Infinite);
        }

        public int TripCode
        {
            get { return tripCode; }
        }

        /// <summary>
        /// Starts from Ready or Stopped: the current rises from initialCurrent over rampTime, then
        /// settles to the running current over endRampTime. singlePhaseFlag is the starter's
        /// single phase protection setting and does not change the ramp.
        /// </summary>
        public void Start(int initialCurrent, int rampTime, int singlePhaseFlag, int endRampTime)
        {
            lock (engineLock)
            {
                if (state != StarterState.Ready && state != StarterState.Stopped)
                    return;
                endRampSeconds = endRampTime;
                int startCurrent = initialCurrent > 0 ? initialCurrent : DefaultInitialCurrent;
                BeginPhase(StarterState.Rising, startCurrent, Math.Max(startCurrent, RunningCurrent), rampTime);
            }
        }

        /// <summary>
        /// Ramps a starting or running motor down to standstill over stopTime.
        /// </summary>
        public void Stop(int stopTime)
        {
            lock (engineLock)
            {
                if (state == StarterState.Rising || state == StarterState.Running)
                    BeginPhase(StarterState.Deccelerating, current, 0, stopTime);
            }
        }

        /// <summary>
        /// Brakes a starting, running or stopping motor to standstill at once.
        /// </summary>
        public void QuickStop()
        {
            lock (engineLock)
            {
                if (state == StarterState.Rising || state == StarterState.Running || state == StarterState.Deccelerating)
                {
                    SetState(StarterState.Braking);
                    Finish(StarterState.Stopped, 0);
                }
            }
        }

        public void ForceTrip(int code)
        {
            lock (engineLock)
            {
                tripCode = code;
                Finish(StarterState.Tripped, 0);
            }
        }

        /// <summary>
        /// Clears a trip: the starter resets for a moment, then is ready again.
        /// </summary>
        public void Reset()
        {
            lock (engineLock)
            {
                if (state != StarterState.Tripped)
                    return;
                tripCode = 0;
                fromCurrent = toCurrent = 0;
                phaseTick = 0;
                phaseTicks = ResetMilliseconds / TickMilliseconds;
                SetState(StarterState.Resetting);
                timer.Change(TickMilliseconds, TickMilliseconds);
            }
        }

        private void BeginPhase(StarterState phase, int from, int to, int seconds)
        {
            fromCurrent = from;
            toCurrent = to;
            phaseTick = 0;
            phaseTicks = RampTicks(seconds);
            SetState(phase);
            SetCurrent(from);
            timer.Change(TickMilliseconds, TickMilliseconds);
        }

        /// <summary>A ramp lasts its time in seconds, and at least a second.</summary>
        private static int RampTicks(int seconds)
        {
            return Math.Max(1000, seconds * 1000) / TickMilliseconds;
        }

        private void Finish(StarterState newState, int newCurrent)
        {
            timer.Change(Timeout.Infinite, Timeout.Infinite);
            SetCurrent(newCurrent);
            SetState(newState);
        }

        private void OnTick(object unused)
        {
            lock (engineLock)
            {
                if (state != StarterState.Rising && state != StarterState.Running && state != StarterState.Deccelerating && state != StarterState.Resetting)
                    return;
                phaseTick++;
                SetCurrent(fromCurrent + (toCurrent - fromCurrent) * Math.Min(phaseTick, phaseTicks) / phaseTicks);
                if (phaseTick < phaseTicks)
                    return;
                switch (state)
                {
                    case StarterState.Rising:
                        // Up to speed: the current settles to the running current.
                        fromCurrent = current;
                        toCurrent = RunningCurrent;
                        phaseTick = 0;
                        phaseTicks = RampTicks(endRampSeconds);
                        SetState(StarterState.Running);
                        break;
                    case StarterState.Running:
                        timer.Change(Timeout.Infinite, Timeout.Infinite);
                        break;
                    case StarterState.Deccelerating:
                        Finish(StarterState.Stopped, 0);
                        break;
                    case StarterState.Resetting:
                        Finish(StarterState.Ready, 0);
                        break;
                }
            }
        }

        private void SetState(StarterState newState)
        {
            state = newState;
            StarterStateChangeNotify handler = StarterStateChangeEvent;
            if (handler != null)
                handler(newState);
        }

        private void SetCurrent(int newCurrent)
        {
            if (newCurrent == current)
                return;
            current = newCurrent;
            StarterCurrentChangeNotify handler = StarterCurrentChangeEvent;
            if (handler != null)
                handler(newCurrent);
        }
    }
}
