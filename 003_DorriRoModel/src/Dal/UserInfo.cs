using System.Collections.Generic;
using Prism.Mvvm;

namespace DorriRo.Model.Dal
{
    /// <summary>
    /// A platform user with the rights that the data file gives.
    /// </summary>
    public class UserInfo : BindableBase
    {
        public int User_ID { get; set; }

        public string User_Name { get; set; }

        public string Name { get; set; }

        public string Cellular_Phone { get; set; }

        public string Office_Phone { get; set; }

        public int OrgID { get; set; }

        /// <summary>
        /// Names of the emUserRight values the user holds.
        /// </summary>
        public List<string> Rights { get; set; } = new List<string>();

        private bool? isChecked = false;
        public bool? IsChecked
        {
            get { return isChecked; }
            set { SetProperty(ref isChecked, value); }
        }
    }
}
