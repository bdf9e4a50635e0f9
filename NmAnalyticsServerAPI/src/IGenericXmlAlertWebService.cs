[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
[System.ServiceModel.ServiceContractAttribute(ConfigurationName="IGenericXmlAlertWebService")]
public interface IGenericXmlAlertWebService {
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IGenericXmlAlertWebService/InsertXml", ReplyAction="http://tempuri.org/IGenericXmlAlertWebService/InsertXmlResponse")]
    string InsertXml(string token, System.Guid sourceId, System.DateTime timestamp, string transactionXml, byte[] binary, string transactionName, string transId);
}
