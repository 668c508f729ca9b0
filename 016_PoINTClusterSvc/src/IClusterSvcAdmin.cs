/*
 * Declares paired get and set calls for the user info array and the cluster parameters.
 */
namespace PoINT.ClusterSvc
{
    public interface IClusterSvcAdmin
    {
        UserInfo[] GetUserInfoList();

        void SetUserInfoList(UserInfo[] userInfoList);

        ClusterParameters GetParameters();

        void SetParameters(ClusterParameters parameters);
    }
}
