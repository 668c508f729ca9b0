using System.Xml.Serialization;

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tempuri.org/CommSvcAssociationSchema.xsd")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://tempuri.org/CommSvcAssociationSchema.xsd", IsNullable=false)]
public partial class ServerList {
    
    private ServerInstance[] serverInstanceField;
    
    [System.Xml.Serialization.XmlElementAttribute("ServerInstance")]
    public ServerInstance[] ServerInstance {
        get {
            return this.serverInstanceField;
        }
        set {
            this.serverInstanceField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/CommSvcAssociationSchema.xsd")]
public partial class ServerInstance {
    
    private string nameField;
    
    private int portNumberField;
    
    private bool isClusterMemberField;
    
    public ServerInstance() {
        this.portNumberField = 8089;
        this.isClusterMemberField = false;
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Name {
        get {
            return this.nameField;
        }
        set {
            this.nameField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(8089)]
    public int PortNumber {
        get {
            return this.portNumberField;
        }
        set {
            this.portNumberField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(false)]
    public bool IsClusterMember {
        get {
            return this.isClusterMemberField;
        }
        set {
            this.isClusterMemberField = value;
        }
    }
}
