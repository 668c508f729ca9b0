using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System;
using PoINT.AVSDK;
using Publisher.Tools;

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public partial class ServerDeviceConfiguration {
    
    private ServerDeviceConfigurationDevice[] deviceField;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("Device")]
    public ServerDeviceConfigurationDevice[] Device {
        get {
            return this.deviceField;
        }
        set {
            this.deviceField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public partial class ServerDeviceConfigurationDevice {
    
    private string deviceTypeField;
    
    private string vendorField;
    
    private string productField;
    
    private string driveLetterField;
    
    private byte controllerIDField;
    
    private byte targetIDField;
    
    private byte lUNField;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string DeviceType {
        get {
            return this.deviceTypeField;
        }
        set {
            this.deviceTypeField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Vendor {
        get {
            return this.vendorField;
        }
        set {
            this.vendorField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Product {
        get {
            return this.productField;
        }
        set {
            this.productField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string DriveLetter {
        get {
            return this.driveLetterField;
        }
        set {
            this.driveLetterField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public byte ControllerID {
        get {
            return this.controllerIDField;
        }
        set {
            this.controllerIDField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public byte TargetID {
        get {
            return this.targetIDField;
        }
        set {
            this.targetIDField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public byte LUN {
        get {
            return this.lUNField;
        }
        set {
            this.lUNField = value;
        }
    }
}

#region ServerDevices Class

#region ServerDevice Class

public class ServerDevice : IEquatable<DeviceInfo>
{
    #region Private members

    int ScsiController;
    int ScsiTargetID;
    int ScsiLun;
    char DriverLetter;
    string Vendor;
    string Product;

    #endregion

    #region Constructor

    internal ServerDevice(int ctrl, int tgt, int lun, char drv, string vendor, string product)
    {
        ScsiController = ctrl;
        ScsiTargetID = tgt;
        ScsiLun = lun;
        DriverLetter = drv;
        Vendor = vendor;
        Product = product;
    }
    #endregion

    #region IEquatable<DeviceInfo> Members

    public bool Equals(DeviceInfo obj)
    {
        bool equal = false;

        if ((obj.AdapterNumber == ScsiController)
            && (obj.TargetID == ScsiTargetID)
            && (obj.TargetLUN == ScsiLun)
            && (obj.Letter == DriverLetter))
        {
            equal = true;
        }

        return equal;
    }

    #endregion
}
#endregion

public class ServerDevices
{
    #region private data

    private List<ServerDevice> serverDevices;

    #endregion

    #region constructor

    public ServerDevices()
    {
        this.serverDevices = new List<ServerDevice>();

        // For each server:
        for (int serverNumber = 1; serverNumber <= 8; serverNumber++)
        {
            // Build the file name and path
            string configFilePath = StaticTools.GetConfigPath(true);
            string fileName = "Server" + serverNumber + "Config.xml";
            configFilePath = Path.Combine(configFilePath, fileName);
            try
            {
                AddDevicesFromFile(configFilePath);
            }
            catch { }
        }
    }

    // Adds server recoder devices in the specified file to the internal list.
    private void AddDevicesFromFile(string pathName)
    {
        // Here the serialization is used to read a xml file.
        using (Stream stream = new FileStream(pathName, FileMode.Open, FileAccess.Read))
        {
            XmlSerializer ser = new XmlSerializer(typeof(ServerDeviceConfiguration));
            ServerDeviceConfiguration servConf =
                (ServerDeviceConfiguration)ser.Deserialize(stream);
            for (int i = 0; i < servConf.Device.Length; i++)
            {
                if (servConf.Device[i].DeviceType == "Recorder")
                {
                    ServerDevice d = new ServerDevice(servConf.Device[i].ControllerID,
                                                      servConf.Device[i].TargetID,
                                                      servConf.Device[i].LUN,
                                                      servConf.Device[i].DriveLetter[0],
                                                      servConf.Device[i].Vendor,
                                                      servConf.Device[i].Product);
                    serverDevices.Add(d);
                }
            }
        }
    }

    /// <summary>
    /// Checks if a device with the information included in the deviceInfo parameter exists
    /// in the server device configuration file.
    /// </summary>
    /// <param name="deviceInfo">
    /// A DeviceInfo reference.
    /// </param>
    /// <returns>
    /// true if the device is in the server configuration file, false otherwise
    /// </returns>
    public bool IsInDevices(DeviceInfo deviceInfo)
    {
        bool isInConfigFile = false;

        try
        {
            foreach (ServerDevice d in this.serverDevices)
            {
                if (d.Equals(deviceInfo))
                {
                    isInConfigFile = true;
                    break;
                }
            }
        }
        catch { } // Regardless of errors, we still want to return.

        return isInConfigFile;
    }
    #endregion
}

#endregion
