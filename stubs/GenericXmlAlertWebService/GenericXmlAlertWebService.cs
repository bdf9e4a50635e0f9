// Stand-in for the analytics server's generic XML alert web service, a server that can't be had: a
// WCF service of the IGenericXmlAlertWebService contract that keeps the transaction of each
// well-formed alert it is sent and answers from what it was sent.
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Xml;

[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
public class GenericXmlAlertWebService : IGenericXmlAlertWebService
{
    private readonly List<string> _transactions = new List<string>();

    /// <returns>
    /// The id under which a well-formed transaction XML is kept, or an error text for XML that is
    /// not well-formed.
    /// </returns>
    public string InsertXml(string token, Guid sourceId, DateTime timestamp, string transactionXml, byte[] binary, string transactionName, string transId)
    {
        try
        {
            new XmlDocument().LoadXml(transactionXml);
        }
        catch (XmlException ex)
        {
            return "Error: " + ex.Message;
        }
        lock (_transactions)
        {
            _transactions.Add(transactionXml);
            return _transactions.Count.ToString();
        }
    }
}
