using System.Xml.Serialization;

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.vendor.example/DORRODOR/AppSettings.xsd")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.vendor.example/DORRODOR/AppSettings.xsd", IsNullable=false)]
public class Config {

    private string languageField;

    private string[] settingsField;

    private ConfigViews[] viewsField;

    private string[] pathsField;

    /// <remarks/>
    public string Language {
        get {
            return this.languageField;
        }
        set {
            this.languageField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("Settings")]
    public string[] Settings {
        get {
            return this.settingsField;
        }
        set {
            this.settingsField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("Views")]
    public ConfigViews[] Views {
        get {
            return this.viewsField;
        }
        set {
            this.viewsField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("Paths")]
    public string[] Paths {
        get {
            return this.pathsField;
        }
        set {
            this.pathsField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="www.vendor.example")]
public class ConfigViews {

    private ConfigViewsRecordingOptions[] recordingOptionsField;

    private ConfigViewsMain[] mainField;

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("RecordingOptions")]
    public ConfigViewsRecordingOptions[] RecordingOptions {
        get {
            return this.recordingOptionsField;
        }
        set {
            this.recordingOptionsField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("Main")]
    public ConfigViewsMain[] Main {
        get {
            return this.mainField;
        }
        set {
            this.mainField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="www.vendor.example")]
public class ConfigViewsRecordingOptions {

    private byte[] numCopiesField;

    private byte[] maxCopiesField;

    private byte[] numSpareField;

    private byte[] maxSpareField;

    private bool[] limitedSpareMediaField;

    private byte maxCopies1Field;

    private bool maxCopies1FieldSpecified;

    private byte numCopies1Field;

    private bool numCopies1FieldSpecified;

    private byte maxSpare1Field;

    private bool maxSpare1FieldSpecified;

    private byte numSpare1Field;

    private bool numSpare1FieldSpecified;

    private bool limitSpareMediaField;

    private bool limitSpareMediaFieldSpecified;

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("NumCopies")]
    public byte[] NumCopies {
        get {
            return this.numCopiesField;
        }
        set {
            this.numCopiesField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("MaxCopies")]
    public byte[] MaxCopies {
        get {
            return this.maxCopiesField;
        }
        set {
            this.maxCopiesField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("NumSpare")]
    public byte[] NumSpare {
        get {
            return this.numSpareField;
        }
        set {
            this.numSpareField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("MaxSpare")]
    public byte[] MaxSpare {
        get {
            return this.maxSpareField;
        }
        set {
            this.maxSpareField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("LimitedSpareMedia")]
    public bool[] LimitedSpareMedia {
        get {
            return this.limitedSpareMediaField;
        }
        set {
            this.limitedSpareMediaField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute("MaxCopies")]
    public byte MaxCopies1 {
        get {
            return this.maxCopies1Field;
        }
        set {
            this.maxCopies1Field = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool MaxCopies1Specified {
        get {
            return this.maxCopies1FieldSpecified;
        }
        set {
            this.maxCopies1FieldSpecified = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute("NumCopies")]
    public byte NumCopies1 {
        get {
            return this.numCopies1Field;
        }
        set {
            this.numCopies1Field = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool NumCopies1Specified {
        get {
            return this.numCopies1FieldSpecified;
        }
        set {
            this.numCopies1FieldSpecified = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute("MaxSpare")]
    public byte MaxSpare1 {
        get {
            return this.maxSpare1Field;
        }
        set {
            this.maxSpare1Field = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool MaxSpare1Specified {
        get {
            return this.maxSpare1FieldSpecified;
        }
        set {
            this.maxSpare1FieldSpecified = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute("NumSpare")]
    public byte NumSpare1 {
        get {
            return this.numSpare1Field;
        }
        set {
            this.numSpare1Field = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool NumSpare1Specified {
        get {
            return this.numSpare1FieldSpecified;
        }
        set {
            this.numSpare1FieldSpecified = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public bool LimitSpareMedia {
        get {
            return this.limitSpareMediaField;
        }
        set {
            this.limitSpareMediaField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool LimitSpareMediaSpecified {
        get {
            return this.limitSpareMediaFieldSpecified;
        }
        set {
            this.limitSpareMediaFieldSpecified = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="www.vendor.example")]
public class ConfigViewsMain {

    private ConfigViewsMainLocation[] locationField;

    private ConfigViewsMainSize[] sizeField;

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("Location")]
    public ConfigViewsMainLocation[] Location {
        get {
            return this.locationField;
        }
        set {
            this.locationField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("Size")]
    public ConfigViewsMainSize[] Size
    {
        get
        {
            return this.sizeField;
        }
        set
        {
            this.sizeField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="www.vendor.example")]
public class ConfigViewsMainLocation {

    private byte[] xField;

    private byte[] yField;

    private byte x1Field;

    private bool x1FieldSpecified;

    private byte y1Field;

    private bool y1FieldSpecified;

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("X")]
    public byte[] X {
        get {
            return this.xField;
        }
        set {
            this.xField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("Y")]
    public byte[] Y {
        get {
            return this.yField;
        }
        set {
            this.yField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute("X")]
    public byte X1 {
        get {
            return this.x1Field;
        }
        set {
            this.x1Field = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool X1Specified {
        get {
            return this.x1FieldSpecified;
        }
        set {
            this.x1FieldSpecified = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute("Y")]
    public byte Y1 {
        get {
            return this.y1Field;
        }
        set {
            this.y1Field = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool Y1Specified {
        get {
            return this.y1FieldSpecified;
        }
        set {
            this.y1FieldSpecified = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="www.vendor.example")]
public class ConfigViewsMainSize {

    private ushort[] widthField;

    private ushort[] heightField;

    private ushort width1Field;

    private bool width1FieldSpecified;

    private ushort height1Field;

    private bool height1FieldSpecified;

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("Width")]
    public ushort[] Width {
        get {
            return this.widthField;
        }
        set {
            this.widthField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("Height")]
    public ushort[] Height {
        get {
            return this.heightField;
        }
        set {
            this.heightField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute("Width")]
    public ushort Width1 {
        get {
            return this.width1Field;
        }
        set {
            this.width1Field = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool Width1Specified {
        get {
            return this.width1FieldSpecified;
        }
        set {
            this.width1FieldSpecified = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute("Height")]
    public ushort Height1 {
        get {
            return this.height1Field;
        }
        set {
            this.height1Field = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool Height1Specified {
        get {
            return this.height1FieldSpecified;
        }
        set {
            this.height1FieldSpecified = value;
        }
    }
}
