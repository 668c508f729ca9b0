using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

[Serializable]
[XmlType(AnonymousType = true, Namespace = "schema.vendor.example/ClusterConfiguration.xsd")]
[DebuggerStepThrough]
[XmlRoot(Namespace = "schema.vendor.example/ClusterConfiguration.xsd", IsNullable = false)]
[DesignerCategory("code")]
[GeneratedCode("xsd", "2.0.50727.42")]
public class ClusterConfiguration
{
    private Permission[] permissionsField;

    private Parameters parametersField;

    private ClusterServerInfo[] recentListField;

    [XmlArrayItem(IsNullable = false)]
    public Permission[] Permissions
    {
        get { return this.permissionsField; }
        set { this.permissionsField = value; }
    }

    public Parameters Parameters
    {
        get { return this.parametersField; }
        set { this.parametersField = value; }
    }

    [XmlArrayItem(IsNullable = false)]
    public ClusterServerInfo[] RecentList
    {
        get { return this.recentListField; }
        set { this.recentListField = value; }
    }
}

[Serializable]
[XmlType(Namespace = "schema.vendor.example/ClusterConfiguration.xsd")]
[GeneratedCode("xsd", "2.0.50727.42")]
[DebuggerStepThrough]
[DesignerCategory("code")]
public class Permission
{
    private string userSIDField;

    private int ownRightsField;

    private int alienRightsField;

    [XmlAttribute]
    public string UserSID
    {
        get { return this.userSIDField; }
        set { this.userSIDField = value; }
    }

    [XmlAttribute]
    public int OwnRights
    {
        get { return this.ownRightsField; }
        set { this.ownRightsField = value; }
    }

    [XmlAttribute]
    public int AlienRights
    {
        get { return this.alienRightsField; }
        set { this.alienRightsField = value; }
    }
}

[Serializable]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(TypeName = "ServerInfo", Namespace = "schema.vendor.example/ClusterConfiguration.xsd")]
[GeneratedCode("xsd", "2.0.50727.42")]
public class ClusterServerInfo
{
    private string nameField;

    private int portNumberField;

    public ClusterServerInfo()
    {
        this.portNumberField = 8089;
    }

    [XmlAttribute]
    public string Name
    {
        get { return this.nameField; }
        set { this.nameField = value; }
    }

    [DefaultValue(8089)]
    [XmlAttribute]
    public int PortNumber
    {
        get { return this.portNumberField; }
        set { this.portNumberField = value; }
    }
}

[Serializable]
[DebuggerStepThrough]
[GeneratedCode("xsd", "2.0.50727.42")]
[DesignerCategory("code")]
[XmlType(Namespace = "schema.vendor.example/ClusterConfiguration.xsd")]
public class Parameters
{
    private bool activateJobSplittingField;

    private bool activateFailoverField;

    private int minimalExecutionTimeInMinutesField;

    private int failoverReasonsField;

    private bool allowJobSplittingDeactivationField;

    private bool allowDeviceSelectionField;

    private string temporaryPathField;

    private int lastClientLicensesField;

    public Parameters()
    {
        this.activateJobSplittingField = true;
        this.activateFailoverField = true;
        this.minimalExecutionTimeInMinutesField = 30;
        this.failoverReasonsField = 255;
        this.allowJobSplittingDeactivationField = true;
        this.allowDeviceSelectionField = true;
        this.lastClientLicensesField = 5;
    }

    [DefaultValue(true)]
    [XmlAttribute]
    public bool ActivateJobSplitting
    {
        get { return this.activateJobSplittingField; }
        set { this.activateJobSplittingField = value; }
    }

    [XmlAttribute]
    [DefaultValue(true)]
    public bool ActivateFailover
    {
        get { return this.activateFailoverField; }
        set { this.activateFailoverField = value; }
    }

    [DefaultValue(30)]
    [XmlAttribute]
    public int MinimalExecutionTimeInMinutes
    {
        get { return this.minimalExecutionTimeInMinutesField; }
        set { this.minimalExecutionTimeInMinutesField = value; }
    }

    [XmlAttribute]
    [DefaultValue(0)]
    public int FailoverReasons
    {
        get { return this.failoverReasonsField; }
        set { this.failoverReasonsField = value; }
    }

    [DefaultValue(true)]
    [XmlAttribute]
    public bool AllowJobSplittingDeactivation
    {
        get { return this.allowJobSplittingDeactivationField; }
        set { this.allowJobSplittingDeactivationField = value; }
    }

    [XmlAttribute]
    [DefaultValue(true)]
    public bool AllowDeviceSelection
    {
        get { return this.allowDeviceSelectionField; }
        set { this.allowDeviceSelectionField = value; }
    }

    [XmlAttribute]
    public string TemporaryPath
    {
        get { return this.temporaryPathField; }
        set { this.temporaryPathField = value; }
    }

    [DefaultValue(5)]
    [XmlAttribute]
    public int LastClientLicenses
    {
        get { return this.lastClientLicensesField; }
        set { this.lastClientLicensesField = value; }
    }
}
