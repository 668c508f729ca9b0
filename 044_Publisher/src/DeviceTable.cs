using System;
using System.Xml.Serialization;

/// <remarks/>
[Serializable]
[System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.42")]
[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
[XmlType(AnonymousType = true, Namespace = "www.vendor.example")]
[XmlRoot(Namespace = "www.vendor.example", IsNullable = false)]
public class DeviceTable
{
    private DeviceTableAutoloader[] autoloaderField;

    /// <remarks/>
    [XmlElement("Autoloader")]
    public DeviceTableAutoloader[] Autoloader
    {
        get { return this.autoloaderField; }
        set { this.autoloaderField = value; }
    }
}

/// <remarks/>
[Serializable]
[System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.42")]
[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
[XmlType(AnonymousType = true, Namespace = "www.vendor.example")]
public class DeviceTableAutoloader
{
    private DeviceTableAutoloaderBin[] binField;

    private AutoloaderTypes idField;

    private string defaultImageField;

    /// <remarks/>
    [XmlElement("Bin")]
    public DeviceTableAutoloaderBin[] Bin
    {
        get { return this.binField; }
        set { this.binField = value; }
    }

    /// <remarks/>
    [XmlAttribute]
    public AutoloaderTypes id
    {
        get { return this.idField; }
        set { this.idField = value; }
    }

    /// <remarks/>
    [XmlAttribute]
    public string DefaultImage
    {
        get { return this.defaultImageField; }
        set { this.defaultImageField = value; }
    }
}

/// <remarks/>
[Serializable]
[System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.42")]
[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
[XmlType(AnonymousType = true, Namespace = "www.vendor.example")]
public class DeviceTableAutoloaderBin
{
    private DeviceTableAutoloaderBinRegion regionField;

    private int idField;

    private string indImageField;

    private string seqImageField;

    private string seqNoRejImageField;

    /// <remarks/>
    public DeviceTableAutoloaderBinRegion Region
    {
        get { return this.regionField; }
        set { this.regionField = value; }
    }

    /// <remarks/>
    [XmlAttribute]
    public int id
    {
        get { return this.idField; }
        set { this.idField = value; }
    }

    /// <remarks/>
    [XmlAttribute]
    public string IndImage
    {
        get { return this.indImageField; }
        set { this.indImageField = value; }
    }

    /// <remarks/>
    [XmlAttribute]
    public string SeqImage
    {
        get { return this.seqImageField; }
        set { this.seqImageField = value; }
    }

    /// <remarks/>
    [XmlAttribute]
    public string SeqNoRejImage
    {
        get { return this.seqNoRejImageField; }
        set { this.seqNoRejImageField = value; }
    }
}

/// <remarks/>
[Serializable]
[System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.42")]
[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
[XmlType(AnonymousType = true, Namespace = "www.vendor.example")]
public class DeviceTableAutoloaderBinRegion
{
    private int xField;

    private int yField;

    private int widthField;

    private int heightField;

    /// <remarks/>
    [XmlAttribute]
    public int x
    {
        get { return this.xField; }
        set { this.xField = value; }
    }

    /// <remarks/>
    [XmlAttribute]
    public int y
    {
        get { return this.yField; }
        set { this.yField = value; }
    }

    /// <remarks/>
    [XmlAttribute]
    public int width
    {
        get { return this.widthField; }
        set { this.widthField = value; }
    }

    /// <remarks/>
    [XmlAttribute]
    public int height
    {
        get { return this.heightField; }
        set { this.heightField = value; }
    }
}
