/*
 * Pairs a participant's user info with a gauge color.
 */
using System;

namespace Velsavo.NewAndroidApp
{
    [Serializable]
    public class Participent
    {
        public UserInfo UserInfo;
        public GaugeColor color;
    }
}
