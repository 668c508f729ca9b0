/*
 * Renders a status page for the signed-in user's publishing device, showing one overall device
 * state and the fill level of up to six bins. Page_Load first requires forms authentication and a
 * live connection for the session in the application-wide CommunicationManager; otherwise it sends
 * the user to the login page. UpdateServerStatus reads the first production unit's status, bins
 * and autoloader mode, falling back to defaults on communication errors. It passes them to
 * UpdateDeviceStatus and UpdateBinStatus, which set image URLs, label texts and visibility on
 * fixed page controls. EvaluateBinStatus and GetBinStatusMessage apply the same count thresholds,
 * so changing one without the other makes icon and text disagree.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using Publisher.Web;
using PoINT.Net;
using PoINT.Net.Enums;
using PoINT.Net.Flags;
using Resources;

public partial class MainPage : Page, IRequiresSessionState
{
    /// <summary>
    /// Per-bin fill level chosen by EvaluateBinStatus and mapped to an icon by
    /// GetIconFromBinStatus.
    /// </summary>
    enum BinStatus
    {
        Unknown,
        OK,
        LowCapacity,
        NoCapacity
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if ((HttpContext.Current.User.Identity.IsAuthenticated) == false)
        {
            FormsAuthentication.RedirectToLoginPage();
            return;
        }

        // The manager is shared through application state; a missing manager is treated the same
        // as a dropped session connection.
        var communicationManager = Application["CommunicationManager"] as CommunicationManager;
        if ((communicationManager == null) ||
            (communicationManager.IsConnected(Session.SessionID) == false))
        {
            // Signing out before redirecting discards the forms ticket; otherwise the user would
            // still pass the IsAuthenticated check on the next request despite having no
            // connection.
            FormsAuthentication.SignOut();
            FormsAuthentication.RedirectToLoginPage();
            return;
        }

        UpdateServerStatus(communicationManager);
    }

    protected void TimerStatusUpdate_Tick(object sender, EventArgs e)
    {
    }

    private void UpdateServerStatus(CommunicationManager communicationManager)
    {
        var connection = communicationManager.GetConnectionForSession(Session.SessionID);
        // These defaults are what the page shows when there is no connection, no production unit
        // or a communication error: Unknown state and all bin slots hidden, because binList stays
        // null.
        var status = ServerState.Unknown;
        Bin[] binList = null;
        AutoloaderMode autoloaderMode = AutoloaderMode.NotSet;

        if (connection != null)
        {
            // Socket and publisher failures are swallowed so the page still renders with the
            // default status instead of failing the request.
            try
            {
                var productionUnits = connection.ProductionUnits;
                if (productionUnits.Length > 0)
                {
                    // Only the first production unit is reported, even if the connection has
                    // several.
                    status = productionUnits[0].LastStatus.ServerStatus;
                    binList = productionUnits[0].Device.Bins;
                    autoloaderMode = productionUnits[0].Device.AutoloaderMode;
                }
            }
            catch (SocketException)
            {
            }
            catch (PublisherException)
            {
            }
        }

        UpdateDeviceStatus(status);
        UpdateBinStatus(autoloaderMode, binList);
    }

    private void UpdateBinStatus(AutoloaderMode autoloaderMode, Bin[] binList)
    {
        // Image and label arrays are parallel: slot i uses both images[i] and labels[i], and six
        // slots cap how many bins can be shown.
        var binStatusImages = new[]
        {
            ImageBinStatus1, ImageBinStatus2, ImageBinStatus3, 
            ImageBinStatus4, ImageBinStatus5, ImageBinStatus6
        };

        var binStatusLabels = new[]
        {
            LabelBinStatus1, LabelBinStatus2, LabelBinStatus3,
            LabelBinStatus4, LabelBinStatus5, LabelBinStatus6
        };

        // A null list means no data was read, so every slot is hidden.
        if (binList == null)
        {
            for (var i = 0; i < binStatusImages.Length; i++)
            {
                binStatusImages[i].Visible = false;
                binStatusLabels[i].Visible = false;
            }

            return;
        }

        // In the printing-module modes the list is compacted: null entries are dropped and only
        // the first input bin is kept. For example, bins [Input, Input, Output] become [Input,
        // Output], filling slots 1 and 2 while slots 3 to 6 stay hidden.
        if ((autoloaderMode == AutoloaderMode.AutoloaderWithPrintingModulePrintThroughMapping) ||
            (autoloaderMode == AutoloaderMode.AutoloaderWithPrintingModuleStandardMapping))
        {
            var inputBinFound = false;
            var binList2 = new List<Bin>();

            // Only the first six device bins are examined, so a later bin is never shown even when
            // earlier ones were dropped.
            for (var i = 0; i < Math.Min(binList.Length, binStatusImages.Length); i++)
            {
                if (binList[i] != null)
                {
                    if (IsInputBin(binList[i].Type))
                    {
                        if (inputBinFound == false)
                        {
                            binList2.Add(binList[i]);
                            inputBinFound = true;
                        }
                    }
                    else
                    {
                        binList2.Add(binList[i]);
                    }
                }
            }

            // Every slot is hidden first so that slots beyond the compacted count do not keep an
            // earlier render's visibility.
            for (var i = 0; i < binStatusImages.Length; i++)
            {
                binStatusImages[i].Visible = false;
                binStatusLabels[i].Visible = false;
            }

            for (var i = 0; i < binList2.Count; i++)
            {
                var status = EvaluateBinStatus(binList2[i]);
                binStatusImages[i].ImageUrl = GetIconFromBinStatus(status);
                binStatusLabels[i].Text = GetBinStatusMessage(binList2[i]);
                binStatusImages[i].Visible = true;
                binStatusLabels[i].Visible = true;
            }
        }
        else
        {
            // Here slot i always shows device bin i, so a null bin leaves a hidden gap at its
            // position rather than shifting later bins up.
            for (var i = 0; i < Math.Min(binList.Length, binStatusImages.Length); i++)
            {
                if (binList[i] != null)
                {
                    var status = EvaluateBinStatus(binList[i]);
                    binStatusImages[i].ImageUrl = GetIconFromBinStatus(status);
                    binStatusLabels[i].Text = GetBinStatusMessage(binList[i]);
                }

                binStatusImages[i].Visible = (binList[i] != null);
                binStatusLabels[i].Visible = (binList[i] != null);
            }
        }
    }

    /// <summary>
    /// An empty icon path hides the image instead of showing a broken one.
    /// </summary>
    private void UpdateDeviceStatus(ServerState status)
    {
        LabelStatus.Text = GetStatusMessage(status);
        var newIcon = GetIconFromStatus(status);
        ImageStatusIcon.Visible = (String.IsNullOrEmpty(newIcon) == false);
        if (String.IsNullOrEmpty(newIcon) == false)
        {
            ImageStatusIcon.ImageUrl = newIcon;
        }
    }

    /// <summary>
    /// A state without a case here returns null, which UpdateDeviceStatus turns into a hidden icon.
    /// </summary>
    private string GetIconFromStatus(ServerState status)
    {
        var iconPath = (string)null;

        switch (status)
        {
            case ServerState.Unknown:
                iconPath = "~/Images/LargeErrorIcon.png";
                break;
            case ServerState.Normal:
                iconPath = "~/Images/LargeNoError.png";
                break;
            case ServerState.MediaNotAvailable:
            case ServerState.BinFullOrEmpty:
                iconPath = "~/Images/LargeWarning.png";
                break;
            case ServerState.AutoloaderNotAvailable:
                iconPath = "~/Images/LargeErrorIcon.png";
                break;
            case ServerState.Stopped:
                iconPath = "~/Images/LargeErrorIcon.png";
                break;
            case ServerState.Error:
                iconPath = "~/Images/LargeErrorIcon.png";
                break;
        }

        return iconPath;
    }

    private string GetIconFromBinStatus(BinStatus status)
    {
        var iconPath = (string)null;

        switch (status)
        {
            case BinStatus.Unknown:
                iconPath = "~/Images/bin_unknown.png";
                break;
            case BinStatus.OK:
                iconPath = "~/Images/bin_ok.png";
                break;
            case BinStatus.LowCapacity:
                iconPath = "~/Images/bin_warning.png";
                break;
            case BinStatus.NoCapacity:
                iconPath = "~/Images/bin_empty.png";
                break;
        }

        return iconPath;
    }

    private static string GetStatusMessage(ServerState status)
    {
        // The Unknown message is preset so that any state without a case below still yields text.
        var message = Resource.DeviceStatusUnknown;

        switch (status)
        {
            case ServerState.AutoloaderNotAvailable:
                message = Resource.DeviceStatusNotAvailable;
                break;
            case ServerState.BinFullOrEmpty:
                message = Resource.DeviceStatusBinFullOrEmpty;
                break;
            case ServerState.Error:
                message = Resource.DeviceStatusError;
                break;
            case ServerState.MediaNotAvailable:
                message = Resource.DeviceStatusMediaNotAvailable;
                break;
            case ServerState.Normal:
                message = Resource.DeviceStatusNormal;
                break;
            case ServerState.Stopped:
                message = Resource.DeviceStatusStopped;
                break;
            case ServerState.Unknown:
                message = Resource.DeviceStatusUnknown;
                break;
        }

        return message;
    }

    /// <summary>
    /// Builds the text shown beside a bin icon, using the same thresholds as EvaluateBinStatus. A
    /// count of exactly -1 gives the unknown text. Input bins are judged by how few discs remain,
    /// all other bins by how many they hold. For example, an output bin with 70 gives the
    /// almost-full text followed by 70 formatted through PercentFull. A null bin yields an empty
    /// string.
    /// </summary>
    private string GetBinStatusMessage(Bin bin)
    {
        var status = string.Empty;

        if (bin != null)
        {
            if (bin.NumberOfDiscs == -1)
            {
                status = string.Format(Resource.BinUnknown);
            }
            else if (IsInputBin(bin.Type))
            {
                if (bin.NumberOfDiscs < 1)
                {
                    status = string.Format(Resource.BinEmpty, bin.Name);
                }
                else if (bin.NumberOfDiscs <= 33)
                {
                    status = string.Format("{0} {1}", string.Format(Resource.BinAlmostEmpty, bin.Name), string.Format(Resource.PercentAvailable, bin.NumberOfDiscs));
                }
                else
                {
                    status = string.Format("{0} {1}", Resource.BinsAreOkay, string.Format(Resource.PercentAvailable, bin.NumberOfDiscs));
                }
            }
            else
            {
                if (bin.NumberOfDiscs >= 100)
                {
                    status = string.Format(Resource.BinFull, bin.Name);
                }
                else if (bin.NumberOfDiscs > 66)
                {
                    status = string.Format("{0} {1}", string.Format(Resource.BinAlmostFull, bin.Name), string.Format(Resource.PercentFull, bin.NumberOfDiscs));
                }
                else
                {
                    status = string.Format("{0} {1}", string.Format(Resource.BinsAreOkay, bin.Name), string.Format(Resource.PercentFull, bin.NumberOfDiscs));
                }
            }

            // Every non-null result is prefixed with the bin name and a colon.
            status = string.Format("{0}: {1}", bin.Name, status);
        }

        return status;
    }

    /// <summary>
    /// Any negative count, or a null bin, stays Unknown. For input bins, 0 gives NoCapacity, 1 to
    /// 33 gives LowCapacity and 34 or more gives OK. For other bins, 100 or more gives NoCapacity,
    /// 67 to 99 gives LowCapacity and 66 or less gives OK.
    /// </summary>
    private BinStatus EvaluateBinStatus(Bin bin)
    {
        var status = BinStatus.Unknown;

        if ((bin != null) &&
            (bin.NumberOfDiscs > -1))
        {
            status = BinStatus.OK;

            if (IsInputBin(bin.Type))
            {
                if (bin.NumberOfDiscs < 1)
                {
                    status = BinStatus.NoCapacity;
                }
                else if (bin.NumberOfDiscs <= 33)
                {
                    status = BinStatus.LowCapacity;
                }
            }
            else
            {
                if (bin.NumberOfDiscs >= 100)
                {
                    status = BinStatus.NoCapacity;
                }
                else if (bin.NumberOfDiscs > 66)
                {
                    status = BinStatus.LowCapacity;
                }
            }
        }

        return status;
    }

    /// <summary>
    /// BinTypes is a flag set, so a bin counts as input when all bits of Import or all bits of
    /// ImportExport are present, even if other bits are also set.
    /// </summary>
    private bool IsInputBin(BinTypes binTypes)
    {
        return 
            ((binTypes & BinTypes.Import) == BinTypes.Import) || 
            ((binTypes & BinTypes.ImportExport) == BinTypes.ImportExport);
    }
}
