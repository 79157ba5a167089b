/*
 * Holds an organization tree with users, shows it in a bound collection, filters it by text and
 * tracks check boxes. Load saves the roots in RootList and copies them into TreeNodes. A search
 * rebuilds TreeNodes either from RootList again or from filtered clones, and it never changes
 * RootList. Check box clicks reach Execute through CheckedCommand, which either passes the check
 * down to child nodes or, in single mode, clears the previous check. GetCheckedUser walks whatever
 * TreeNodes holds at that moment.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using DorriRo.Core.Commands;
using DorriRo.Core.ViewModels;
using DorriRo.Model.Dal;

namespace DorriRo.Control.ChanTree
{
    public class UserTreeViewModel : ViewModelBase
    {
        /// <summary>
        /// The bound collection, holding either the RootList nodes themselves or filtered clones
        /// made during a search.
        /// </summary>
        private ObservableCollection<OrganizationInfo> treeNodes = new ObservableCollection<OrganizationInfo>();
        public ObservableCollection<OrganizationInfo> TreeNodes
        {
            get { return this.treeNodes; }

            set
            {
                this.SetProperty(ref treeNodes, value);
            }
        }
        /// <summary>
        /// Read only when SearchCommand runs with the "SearchChan" parameter.
        /// </summary>
        private string _searchText = string.Empty;

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                _searchText = value;
            }
        }


        /// <summary>
        /// When true, checking a node unchecks the last checked one and skips the cascade to
        /// children.
        /// </summary>
        public bool SingleChecked { get; set; }=false;
        /// <summary>
        /// 搜索按钮点击查询
        /// </summary>
        public System.Windows.Input.ICommand SearchCommand { get; set; }

        public System.Windows.Input.ICommand CheckedCommand { get; set; }

        /// <summary>
        /// 选中节点回调
        /// </summary>
        public System.Action<object,bool> CheckedAction;

        public UserTreeViewModel()
        {
            // Both commands can always execute.
            CheckedCommand = new Prism.Commands.DelegateCommand<object>(Execute, i => true);
            SearchCommand = new Prism.Commands.DelegateCommand<object>(ExecuteSearch, i => true);
        }
        /// <summary>
        /// Acts only when param is a CommandDataContext whose Parameter text is "SearchChan"; any
        /// other argument is ignored.
        /// </summary>
        private void ExecuteSearch(object param)
        {
            CommandDataContext context = null;
            if (param != null)
            {
                context = param as CommandDataContext;
                if (context != null &&
                    context.Parameter != null)
                {
                    if (!string.IsNullOrEmpty(context.Parameter.ToString()))
                    {
                        if ("SearchChan".Equals(context.Parameter.ToString()))
                        {
                            SearchCammer(SearchText);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Empty text shows all roots again; otherwise the tree shows only clones that lead to
        /// matching users.
        /// </summary>
        private void SearchCammer(string text)
        {
            TreeNodes.Clear();
            if (string.IsNullOrEmpty(text))
            {
                var objlist = RootList.Where(o => true).ToList();
                objlist.ForEach(o =>
                {
                    TreeNodes.Add(o);
                });
            }
            else
            {
                List<OrganizationInfo> tempList = new List<OrganizationInfo>();
                FindLikeUserList(RootList, tempList, text);
                tempList.ForEach(o =>
                {
                    TreeNodes.Add(o);
                });
            }
        }

        /// <summary>
        /// Clones each organization, keeps the clone when its own users match (its UserList becomes
        /// just the matches) or when any descendant matched, and returns true if this level added
        /// anything. Recursive matches go into newItem.ChildOrg, so the clone needs a ChildOrg
        /// list. Example: root A with no matching users and child B holding user "Li" with text
        /// "Li" adds B's clone under A's clone, and then adds A's clone.
        /// </summary>
        private bool FindLikeUserList(List<OrganizationInfo> rootList, List<OrganizationInfo> tempList, string txt)
        {
            bool found = false;
            int count = 0;
            for (int i = 0; i < rootList.Count; i++)
            {
                var root = rootList[i];
                var newItem = root.Clone() as OrganizationInfo;
                var users = FindUserFromOrg(root, txt);
                if (users != null &&
                    users.Count > 0)
                {
                    newItem.UserList = users;
                    tempList.Add(newItem);
                    count++;
                }
                // ChildOrg != null and Count 
                if (root.ChildOrg != null &&
                    root.ChildOrg.Count > 0)
                {
                    if (FindLikeUserList(root.ChildOrg, newItem.ChildOrg, txt))
                    {
                        // Skips a second add when the clone was already kept for its own users.
                        if (!tempList.Contains(newItem))
                        {
                            tempList.Add(newItem);
                        }
                        count++;
                    }
                }
            }
            if (count > 0)
            {
                found = true;
            }
            return found;
        }

        /// <summary>
        /// Case-sensitive substring match on Name or User_Name; returns null when the organization
        /// has no users.
        /// </summary>
        private List<UserInfo> FindUserFromOrg(OrganizationInfo org,string txt)
        {
            List<UserInfo> list = null;
            // UserList != null  Count 
            if (org.UserList != null &&
                org.UserList.Count > 0)
            {
                list = org.UserList.Where
                (
                o =>
                {
                    if (o.Name.Contains(txt)
                    || o.User_Name.Contains(txt))
                        return true;
                    else
                        return false;
                }
                ).ToList();
            }
            return list;
        }

        /// <summary>
        /// Takes the clicked CheckBox from the event Source, and for an organization node passes
        /// its new state down to its children unless single mode is on.
        /// </summary>
        private void Execute(object arg)
        {
            RoutedEventArgs routedEventArgs = arg as RoutedEventArgs;
            if (arg != null)
            {
                System.Windows.Controls.CheckBox ck = routedEventArgs.Source as System.Windows.Controls.CheckBox;

                if (ck.DataContext is OrganizationInfo)
                {
                    OrganizationInfo org = ck.DataContext as OrganizationInfo;
                    if (!SingleChecked)
                    {
                        org.SetChildCheck(ck.IsChecked.Value, org);
                    }
                    
                }
                // Uses reflection to set IsChecked on the previous object, so both organization
                // and user nodes can be cleared.
                if (SingleChecked)
                {
                    if (LastCheckedObj != null)
                    {
                        PropertyInfo pi = LastCheckedObj.GetType().GetProperty("IsChecked");
                        if (pi != null)
                        {
                            pi.SetValue(LastCheckedObj, false);
                        }
                    }
                }

                // The callback runs after the previous check has been cleared, and it gets the
                // node and its new state.
                CheckedAction?.Invoke(ck.DataContext, ck.IsChecked.Value);


                // 保存当前选中节点
                if (ck.IsChecked.Value)
                {
                    // Only a check, not an uncheck, updates the remembered node.
                    LastCheckedObj = ck.DataContext;
                }
            }
        }
        /// <summary>
        /// 获取选中的用户
        /// </summary>
        public List<UserInfo> GetCheckedUser()
        {
            // Reads TreeNodes, so during a search only users inside the filtered clones are
            // counted.
            List<UserInfo> userList = new List<UserInfo>();
            FindChild(TreeNodes.ToList(), userList);
            return userList;
        }

        object LastCheckedObj { get; set; }

        public void SetUserList(string userList)
        {

        }

        /// <summary>
        /// Depth-first, adding descendants' checked users before the organization's own;
        /// organizations themselves are not collected.
        /// </summary>
        private void FindChild(List<OrganizationInfo> listSource, List<UserInfo> listCheck)
        {
            foreach (OrganizationInfo item in listSource)
            {
                if (item.ChildOrg != null) FindChild(item.ChildOrg, listCheck);
                if (item.UserList == null) continue;
                listCheck.AddRange
                (
                    item.UserList.Where
                    (
                        w => w.IsChecked == true
                    ).ToList()
                );
            }
        }

        /// <summary>
        /// 绑定组织机构
        /// </summary>
        /// <param name="listSource"></param>
        /// <param name="ShowUser"></param>
        public void Load(List<OrganizationInfo> listSource, bool ShowUser)
        {
            TreeNodes.Clear();
            RootList.Clear();

            // Replaces every UserList in the caller's objects with an empty list, so the passed-in
            // data is changed.
            if (!ShowUser)
            {
                ClearUser(listSource);
            }
            listSource.ForEach(o =>
            {
                RootList.Add(o);
            });

            // TreeNodes gets the same node objects as RootList but is a separate collection, so a
            // search can clear it without losing the roots.
            var objlist = RootList.Where(o => true).ToList();
            objlist.ForEach(o =>
            {
                TreeNodes.Add(o);
            });
            //默认展开所有根节点
            Expanded();
        }

        private void ClearUser(List<OrganizationInfo> source)
        {
            foreach (var org in source)
            {
                org.UserList = new List<UserInfo>();
                if (org.ChildOrg != null) ClearUser(org.ChildOrg);
            }
        }

        /// <summary>
        /// The unfiltered roots from the last Load and the source for every search.
        /// </summary>
        private List<OrganizationInfo> RootList = new List<OrganizationInfo>();

        /// <summary>
        /// Expands only the top-level nodes.
        /// </summary>
        private void Expanded()
        {
            foreach (var item in TreeNodes)
            {
                item.IsExpanded = true;
            }
        }
    }
}
