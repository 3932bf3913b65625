namespace Graph
{
    // FRA5097 is class of port of FRA5097. No command set of its own is held here,
    // so it uses the one of FRA516xx.
    public class FRA5097 : FRA516xx
    {
        public FRA5097(GraphLib.DeviceInterface device)
            : base(device)
        {
        }

        /// <summary>
        /// Runs the same status queries as FRA516xx; only the constructor argument is narrowed to
        /// FRA5097.
        /// </summary>
        public class GetStatusCommand5097 : FRA516xx.GetStatusCommand516xx
        {
            public GetStatusCommand5097(FRA5097 fra5097)
                : base(fra5097)
            {
            }
        }
    }
}
