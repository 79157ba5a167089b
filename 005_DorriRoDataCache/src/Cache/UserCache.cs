using System.Collections.Generic;
using System.Linq;
using DorriRo.Dal;
using DorriRo.Model.Dal;
using DorriRo.Model.Sys;

namespace DorriRo.DataCache
{
    /// <summary>
    /// The logged-in user and the organisation tree with its users.
    /// </summary>
    public static class UserCache
    {
        public static UserInfo User { get; set; }

        public static List<OrganizationInfo> ListOrganization { get; private set; } = new List<OrganizationInfo>();

        public static void Load(PlatformData data)
        {
            // User is null when CurrentUserID matches no user, and userName then becomes null too.
            User = data.Users.FirstOrDefault(u => u.User_ID == data.CurrentUserID);
            SysConsts.userName = User?.User_Name;
            var byId = data.Organizations.ToDictionary(o => o.ID);
            var roots = new List<OrganizationInfo>();
            foreach (OrganizationInfo org in data.Organizations)
            {
                // Every list is created before linking, because a parent may come after its child
                // in the list.
                org.ChildOrg = new List<OrganizationInfo>();
                // A user whose OrgID matches no organisation appears in no list.
                org.UserList = data.Users.Where(u => u.OrgID == org.ID).ToList();
            }
            foreach (OrganizationInfo org in data.Organizations)
            {
                OrganizationInfo parent;
                // An organisation whose ParentID matches none becomes a root.
                if (byId.TryGetValue(org.ParentID, out parent))
                {
                    parent.ChildOrg.Add(org);
                }
                else
                {
                    roots.Add(org);
                }
            }
            ListOrganization = roots;
        }
    }
}
