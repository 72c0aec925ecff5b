using System.Data;

namespace BrokerInterface
{
    /// <summary>
    /// Contract shared by ClientAPP and ServerApp for the "UserDetails" remote object.
    /// </summary>
    public interface IUserManager
    {
        DataSet listUserDetails();
    }
}
