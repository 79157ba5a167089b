using System.Collections.Generic;
using Prism.Mvvm;

namespace DorriRo.Model.Dal
{
    /// <summary>
    /// An organisation with its child organisations and users.
    /// </summary>
    public class OrganizationInfo : BindableBase
    {
        public int ID { get; set; }

        public int ParentID { get; set; }

        public string Name { get; set; }

        public List<OrganizationInfo> ChildOrg { get; set; } = new List<OrganizationInfo>();

        public List<UserInfo> UserList { get; set; } = new List<UserInfo>();

        private bool isExpanded;
        public bool IsExpanded
        {
            get { return isExpanded; }
            set { SetProperty(ref isExpanded, value); }
        }

        private bool? isChecked = false;
        public bool? IsChecked
        {
            get { return isChecked; }
            set { SetProperty(ref isChecked, value); }
        }

        /// <summary>
        /// A copy of this organisation alone: its own empty ChildOrg and UserList, which a search
        /// fills with the matches only.
        /// </summary>
        public object Clone()
        {
            return new OrganizationInfo
            {
                ID = ID,
                ParentID = ParentID,
                Name = Name,
                IsExpanded = IsExpanded,
                IsChecked = IsChecked
            };
        }

        /// <summary>
        /// Checks or unchecks every user and child organisation under org, all levels down.
        /// </summary>
        public void SetChildCheck(bool isChecked, OrganizationInfo org)
        {
            foreach (UserInfo user in org.UserList)
            {
                user.IsChecked = isChecked;
            }
            foreach (OrganizationInfo child in org.ChildOrg)
            {
                child.IsChecked = isChecked;
                SetChildCheck(isChecked, child);
            }
        }
    }
}
