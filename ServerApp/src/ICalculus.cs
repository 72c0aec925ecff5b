/*
 * Declares the WCF service contract exposing one remote operation, Sum.
 */
using System.ServiceModel;

namespace ServerApp
{
    [ServiceContract]
    internal interface ICalculus
    { 
        [OperationContract]
        double Sum (double x, double y);
    }
}
