/*
 * Pairs a client group name with its user numbers, both fixed at construction; the array is stored
 * and returned as passed, so its elements can still be changed.
 */
namespace RNOP.UIDS.CDMA.BLL.UserAlys
{
    public class ClientGroupInfo
    {
        private readonly string clienGroupName;
        private readonly long[] userNumbers;
        public ClientGroupInfo(string clienGroupName, long[] userNumbers)
        {
            this.clienGroupName = clienGroupName;
            this.userNumbers = userNumbers;
        }

        public string ClienGroupName
        {
            get { return clienGroupName; }
        }

        public long[] UserNumbers
        {
            get { return userNumbers; }
        }
    }
}
