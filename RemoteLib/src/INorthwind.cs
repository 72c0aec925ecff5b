/*
 * Service contract with one operation returning a DataSet, which may fail with a typed
 * TabloAdiFault fault.
 */
using System.ServiceModel;
using System.Data;

namespace RemoteLib
{
    [ServiceContract(Name = "NorthManagerService", Namespace = "http://www.contracts.example/NorthService")]
    public interface INorthwind
    {
        [FaultContract(typeof(TabloAdiFault))]
        [OperationContract(Name = "GetCustomers")]
        DataSet GetCustomers();
    }
}
