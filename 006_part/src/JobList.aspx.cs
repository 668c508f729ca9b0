/*
 * Code-behind for a page that lists jobs in a grid fed by an object data source and lets the user
 * delete them. Each load requires an authenticated user and a live connection for this session in
 * the application-wide communication manager. Without a connection, the user is signed out and
 * sent to the login page. When the data source object is created, it takes the first production
 * unit of the session's connection if it has none. Failed deletes are kept on the page and
 * reported through a label, with a message built from the error code.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using PoINT.Net;
using Publisher.Web;
using Resources;
using System.Text;

public partial class JobList : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!HttpContext.Current.User.Identity.IsAuthenticated)
        {
            FormsAuthentication.RedirectToLoginPage();
            // Ending the response right after the redirect stops the connection check below from
            // running for an anonymous request.
            Response.End();
        }
        CommunicationManager communicationManager = Application["CommunicationManager"] as CommunicationManager;
        // A missing manager counts the same as a dropped connection, because both leave this
        // session unable to reach the production units.
        if ((communicationManager == null) || (!communicationManager.IsConnected(Session.SessionID)))
        {
            FormsAuthentication.SignOut();           
            FormsAuthentication.RedirectToLoginPage();
            Response.End();
        }
    }

#pragma warning disable 1591

    protected void ButtonRefresh_Click(object sender, EventArgs e)
    {
        // Hides any earlier delete error before the grid is pointed at its data source again.
        LabelDeleteFailed.Visible = false;
        GridView1.DataSourceID = ObjectDataSource1.ID;
    }

    protected void GridView1_RowDeleted(object sender, GridViewDeletedEventArgs e)
    {
        if (e.Exception != null)
        {
            if (e.Exception.InnerException != null)
            {
                // Only a PublisherException inside the wrapper gives an error code; otherwise the
                // label keeps whatever text it already has.
                PublisherException innerException = e.Exception.InnerException as PublisherException;
                if (innerException != null)
                {
                    string errorMessage = GetErrorMessage(innerException.ErrorCode);
                    LabelDeleteFailed.Text = errorMessage;                    
                }
            }
            LabelDeleteFailed.Visible = true;
            // Marking the exception as handled keeps the failed delete from propagating past this
            // handler.
            e.ExceptionHandled = true;
        }       
    }

    protected void ObjectDataSource1_ObjectCreated(object sender, ObjectDataSourceEventArgs e)
    {
        if (e.ObjectInstance != null)
        {
            // Setting of the production unit from the connection of the current session
            Publisher.Web.DataSource.DataSource dataSource = e.ObjectInstance as Publisher.Web.DataSource.DataSource;
            // A production unit already set on the data source is kept; only an empty one is
            // filled from the session.
            if ((dataSource != null) && (dataSource.ProductionUnit == null))
            {
                CommunicationManager communicationManager = Application["CommunicationManager"] as CommunicationManager;
                PoINT.Net.IConnection connection = communicationManager.GetConnectionForSession(Session.SessionID); 
                PoINT.Net.IProductionUnit[] productionUnits = connection.ProductionUnits;
                // With no production units, the data source keeps a null ProductionUnit.
                if (productionUnits.Length > 0)
                {
                    dataSource.ProductionUnit = productionUnits[0];
                }
            }
        }
    }

    private string GetErrorMessage(PoINT.Net.Enums.ErrorCodes errorCodes)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(Resources.Resource.ErrorDeleteJobFailed);
        // For example, JobBusy yields the delete-failed text, a space, then the job-busy text.
        // Codes not listed yield only the delete-failed text.
        switch (errorCodes)
        {
            case PoINT.Net.Enums.ErrorCodes.JobBusy:
                sb.AppendFormat(" {0}", Resource.ErrorPubJobBusy);
                break;
            case PoINT.Net.Enums.ErrorCodes.Failure:
                sb.AppendFormat(" {0}", Resource.ErrorPubFailure);
                break;
            case PoINT.Net.Enums.ErrorCodes.NotReady:
                sb.AppendFormat(" {0}", Resource.ErrorPubDeleteNotReady);
                break;
            case PoINT.Net.Enums.ErrorCodes.NoSuitableServer:
                sb.AppendFormat(" {0}", Resource.ErrorPubNoServer);
                break;           
            case PoINT.Net.Enums.ErrorCodes.IncompatibleProtocol:
                sb.AppendFormat(" {0}", Resource.ErrorPubIncompatibleProtocol);
                break;
            case PoINT.Net.Enums.ErrorCodes.Rejected:
                sb.AppendFormat(" {0}", Resource.ErrorPubRejected);
                break;
            case PoINT.Net.Enums.ErrorCodes.NoLicense:
                sb.AppendFormat(" {0}", Resource.ErrorPubNoLicense);
                break;
            case PoINT.Net.Enums.ErrorCodes.NoPermission:
                sb.AppendFormat(" {0}", Resource.ErrorPubNoPermission);
                break;
            default:
                // Do not append anything for all other error codes.
                break;
        }
        return sb.ToString();
    }

#pragma warning restore 1591
}
