/*
 * Sends invite-flow statistics to the server. Each call creates a WebDataRequestHandler and
 * forwards the enum code as an int together with MainActivity.authentication; the text-message
 * variant also sends the phone number.
 */
namespace Velsavo.NewAndroidApp
{
    public static class InviteFlowStats
    {
        public static void RecordInviteFlowStats(InviteFlowStatsEnum statsCode)
        {
            var q = new WebDataRequestHandler();
            q.RecordInviteFlowStats((int)statsCode, MainActivity.authentication);
        }

        public static void RecordInviteWithTextMessageStats(InviteFlowStatsEnum statsCode, string phoneNum)
        {
            var q = new WebDataRequestHandler();
            q.RecordSocNetProductUsageStat((int)statsCode, phoneNum, MainActivity.authentication);
        }
    }
}
