/*
 * Gives the device factory a fixed vendor number and a product number that depends on the model in
 * the current setting.
 */
using GraphLib;
namespace Graph
{
    // デバイスの製造を行います。
    class DeviceFactory516xx : DeviceFactoryBase
    {
        public DeviceFactory516xx(DeviceSetting setting)
            : base(setting)
        {
        }

        // ベンダー番号を返します。
        public override string VenderNo
        {
            get
            {
                return "0x0D4A";
            }
        }

        /// <summary>
        /// プロダクト番号を返します。
        /// 51602と51615でプロダクト番号が異なります。
        /// </summary>
        public override string ProductNo
        {
            get
            {
                // Only the exact first model string yields 0x005D. Every other model, unknown ones
                // included, yields 0x005E.
                if (setting.model.Equals("FRA51602"))
                {
                    return "0x005D";
                }
                else
                {
                    return "0x005E";
                }
            }
        }
    }
}
