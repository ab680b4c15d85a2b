/*
 * Simulates one starter on top of a SoftStarter.StarterEngine. Commands come in through
 * RunCommand, and the engine reports back through two events whose values this class stores as
 * State and Current. Start and stop timings are not held here but fetched on each command through
 * the supplied delegate. The lookup is keyed by the parameter set, product code and model index
 * given at construction.
 */
using WMDatabase;

namespace WMComms
{
    public class SimStarter
    {
        private SoftStarter.StarterEngine starterEngine;
        private ParameterSet parameterSet;
        private int address;
        /// <summary>
        /// The engine's last reported state, translated to StarterStatus; it changes only when the
        /// engine raises its state event.
        /// </summary>
        private StarterStatus state;
        private StarterStatus lastState;
        private int current;
        private int modelIndex;
        private int productCode;
        private GetParamValueDelegate getParamValueDelegate;

        public SimStarter(int address, int pModelIndex, int pProductCode, ParameterSet paramSet, GetParamValueDelegate pGetParamValueDelegate)
        {
            state = StarterStatus.Ready;
            // Starts as Indeterminate while state starts as Ready, so the two differ until a
            // caller assigns LastState.
            lastState = StarterStatus.Indeterminate;
            current = 0;
            modelIndex = pModelIndex;
            productCode = pProductCode;

            starterEngine = new SoftStarter.StarterEngine(address);
            // The handlers are attached right after the engine is built, so state and current
            // follow every change the engine raises from here on.
            starterEngine.StarterStateChangeEvent += new SoftStarter.StarterEngine.StarterStateChangeNotify(OnStarterStateChange);
            starterEngine.StarterCurrentChangeEvent += new SoftStarter.StarterEngine.StarterCurrentChangeNotify(OnStarterCurrentChange);

            parameterSet = paramSet;
            this.address = address;

            getParamValueDelegate = pGetParamValueDelegate;
        }

        public void RunCommand(WMComms.StarterCommand command)
        {
            switch (command)
            {
                case StarterCommand.Start:
                    OnStartCommand();
                    break;
                case StarterCommand.Stop:
                    OnStopCommand();
                    break;
                case StarterCommand.Reset:
                    starterEngine.Reset();
                    break;
                case StarterCommand.Kickstart:
                    starterEngine.QuickStop();
                    break;
                // KlixonTrip goes through the same engine call as ForceTrip with the fixed trip
                // code 16, and any command not listed here does nothing.
                case StarterCommand.KlixonTrip:
                    starterEngine.ForceTrip(16);
                    break;
                default:
                    break;
            }
        }

        public void ForceTrip(int tripCode)
        {
            starterEngine.ForceTrip(tripCode);
        }

        public int Address
        {
            get { return address; }
            // Setting this changes only the stored value; starterEngine keeps the address it was
            // constructed with.
            set { address = value; }
        }

        public StarterStatus State
        {
            get { return state; }
        }

        public StarterStatus LastState
        {
            get { return lastState; }
            set { lastState = value; }
        }

        public int Current
        {
            get { return current; }
        }

        public ParameterSet ParamSet
        {
            get { return parameterSet; }
            // A replacement set takes effect on the next Start or Stop, because both read
            // parameterSet when they run.
            set { parameterSet = value; }
        }

        public int TripCode
        {
            get { return starterEngine.TripCode; }
        }

        /// <summary>
        /// Maps each engine state to its StarterStatus counterpart. Running is reported as
        /// BypassRun, and any engine state not listed falls to Indeterminate.
        /// </summary>
        private void OnStarterStateChange(SoftStarter.StarterState newState)
        {
            switch (newState)
            {
                case SoftStarter.StarterState.Ready:
                    state = StarterStatus.Ready;
                    break;
                case SoftStarter.StarterState.Rising:
                    state = StarterStatus.Rising;
                    break;
                case SoftStarter.StarterState.Running:
                    state = StarterStatus.BypassRun;
                    break;
                case SoftStarter.StarterState.Braking:
                    state = StarterStatus.Braking;
                    break;
                case SoftStarter.StarterState.Deccelerating:
                    state = StarterStatus.Decelerating;
                    break;
                case SoftStarter.StarterState.Resetting:
                    state = StarterStatus.Resetting;
                    break;
                case SoftStarter.StarterState.Stopped:
                    state = StarterStatus.Stopped;
                    break;
                case SoftStarter.StarterState.Tripped:
                    state = StarterStatus.Tripped;
                    break;
                default:
                    state = StarterStatus.Indeterminate;
                    break;
            }
        }


        /// <summary>
        /// Runs on the engine's current event; until it first fires, Current reads the 0 set in the
        /// constructor.
        /// </summary>
        private void OnStarterCurrentChange(int newCurrent)
        {
            current = newCurrent;
        }

        /// <summary>
        /// Fetches all four settings fresh on every start, so edits to the parameter set between
        /// starts are picked up. They reach the engine as plain ints in a fixed positional order,
        /// which must match Start's parameters.
        /// </summary>
        private void OnStartCommand()
        {
            int endRampTime;
            int initialCurrent;
            int rampTime;
            int singlePhaseProtFlag;

            initialCurrent = getParamValueDelegate.Invoke(RegisteredParameterID.InitialCurrent, parameterSet, productCode, modelIndex);
            rampTime = getParamValueDelegate.Invoke(RegisteredParameterID.AP1AP2RampTime, parameterSet, productCode, modelIndex);
            singlePhaseProtFlag = getParamValueDelegate.Invoke(RegisteredParameterID.SinglePhaseTrip, parameterSet, productCode, modelIndex);
            endRampTime = getParamValueDelegate.Invoke(RegisteredParameterID.EndRampTime, parameterSet, productCode, modelIndex);

            starterEngine.Start(initialCurrent, rampTime, singlePhaseProtFlag, endRampTime);
        }

        /// <summary>
        /// Looks up StopTime at each stop, again through the delegate, and hands it to the engine.
        /// </summary>
        private void OnStopCommand()
        {
            int stopTime = getParamValueDelegate.Invoke(RegisteredParameterID.StopTime, parameterSet, productCode, modelIndex);
            starterEngine.Stop(stopTime);
        }
    }
}
