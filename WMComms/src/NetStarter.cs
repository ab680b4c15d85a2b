namespace WMComms
{
    /// <summary>
    /// A starter on the network that a protocol polls: its address, its last known state and
    /// what it reported when it connected.
    /// </summary>
    internal class NetStarter
    {
        public NetStarter(int address, bool sixWireEnabled)
        {
            Address = address;
            SixWireEnabled = sixWireEnabled;
            StarterState = StarterStatus.Connecting;
        }

        public int Address { get; private set; }
        public StarterStatus StarterState { get; set; }
        public bool ModelNumAvailable { get; set; }
        public bool SixWireEnabled { get; set; }
    }
}
