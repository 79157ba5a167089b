/*
 * Provides a five-box number search over the cached channels: the first two boxes hold a two-digit
 * prefix and the last three a three-digit number. A popup list of fixed prefix entries opens while
 * the first box has focus; choosing an entry fills the first two boxes. Each text change moves
 * focus to the next box and then runs the search. The search also runs when Return is pressed.
 * When the boxes hold exactly two plus three characters, matching channels go into a single result
 * group, which is published through the shared event aggregator.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using DorriRo.Core.Events;
using DorriRo.DataCache;
using DorriRo.Model.Sys;
using DorriRo.Model.Video;

namespace DorriRo.Control.ChanTree
{
    /// <summary>
    /// RodNumberSearch.xaml 的交互逻辑
    /// </summary>
    public partial class RodNumberSearch
    {
       

        public RodNumberSearch()
        {
            InitializeComponent();
            this.IsVisibleChanged += RodNumberSearch_IsVisibleChanged;
            // The popup itself is never a focus target.
            this.PART_Popup.Focusable = false;
            // Every instance binds to the same static list.
            gridCode.ItemsSource = CodeDic.DataSource;
        }

        private void RodNumberSearch_IsVisibleChanged(object sender,DependencyPropertyChangedEventArgs e)
        {
            // Runs on every visibility change, whether the control is shown or hidden.
            txtNum1.Focus();
        }

      
        /// <summary>
        /// One shared handler for the boxes, which tells them apart by control name. Each box
        /// passes focus to the next. The fifth box has no successor, so focus stays there.
        /// </summary>
        private void txtNum1_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox ctl = sender as TextBox;
            if (ctl.Name == "txtNum1")
            {
                 txtNum2.Focus();
            }
            else if (ctl.Name == "txtNum2")
            {
                txtNum3.Focus();
            }
            else if (ctl.Name == "txtNum3")
            {
                txtNum4.Focus();
            }
            else if (ctl.Name == "txtNum4")
            {
                txtNum5.Focus();
            }

            // A null sender tells the search handler that the call did not come from a key press,
            // so the search runs without a Return key.
            txtNum_PreviewKeyDown(null,null);
        }

        private void txtNum1_GotFocus(object sender, RoutedEventArgs e)
        {
            // StaysOpen keeps the popup open while the user clicks into its list; losing focus
            // closes it explicitly below.
            this.PART_Popup.IsOpen = true;
            this.PART_Popup.StaysOpen = true;
        }

        private void txtNum1_LostFocus(object sender, RoutedEventArgs e)
        {
            this.PART_Popup.IsOpen = false;
            this.PART_Popup.StaysOpen = false;
        }

        private void gridCode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
           
            // Splits the two-character code across the first two boxes, for example "53" becomes
            // "5" and "3".
            CodeDic rod = gridCode.SelectedItem as CodeDic;
            if (rod != null)
            {
                txtNum1.Text =rod.Code[0].ToString();
                txtNum2.Text = rod.Code[1].ToString();
            }
        }

        private void txtNum_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Searches on a direct call (null sender) or on Return; other keys pass through
            // untouched.
            if (sender == null||e.Key==Key.Return)
            {
                string code1 = txtNum1.Text + txtNum2.Text;
                string code2 = txtNum3.Text + txtNum4.Text + txtNum5.Text;
                if (code1.Length == 2 && code2.Length == 3)
                {
                    List<ChanGroupInfo> lstGroup = new List<ChanGroupInfo>();
                    ChanGroupInfo group = new ChanGroupInfo();
                    group.NodeName = "镜头搜索结果";
                    group.IsExpanded = true;
                    lstGroup.Add(group);
                    //匹配全部的镜头，比对镜头名称是否在编号范围内
                    foreach (var chan in ChannelCache.ChannelDic.Values)
                    {
                        // The length check skips names shorter than the pattern's 7 characters
                        // before running the regex.
                        if (chan.ChanName.Length > 6)
                        {
                            // The leading digit run must be 6 to 8 digits followed by a non-digit.
                            // For example, "5012345A" backtracks to group 1 "50", 1 to 3 skipped
                            // digits "12", and group 2 "345", so it matches code1 "50" and code2
                            // "345".
                            var result = System.Text.RegularExpressions.Regex.Match(chan.ChanName, @"^(\d{2})\d{1,3}(\d{3})\D");
                            if (result.Success)
                            {
                                if (result.Groups[1].Value == code1 && result.Groups[2].Value == code2)
                                {
                                    group.ChannelNode.Add(chan);
                                }
                            }
                        }
                    }

                    // The caption is rewritten with the match count, so 4 hits give the caption
                    // followed by "(4)".
                    group.NodeName = "镜头搜索结果(" + group.ChannelNode.Count +")";

                    EventDataContext edc = new EventDataContext();
                    edc.Code = MsgType.ShowWinChannelSearch;
                    edc.ParameterData = lstGroup;
                    edc.SourceModule = "MainModule";
                    // The payload is the list holding the one result group.
                    SysStaticCache.EventAggregator.GetEvent<ModuleToContainerEvent>().Publish(edc);
                }
            }
        }

        /// <summary>
        /// An empty string has no characters to reject, so it returns true.
        /// </summary>
        public bool IsNumber(string number)
        {
            foreach (char c in number)
            {
                if (!char.IsNumber(c))
                    return false;
            }
            return true;
        }

        private void textBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (!IsNumber(e.Text))
            {
                // Marking the event handled drops the non-digit input before it reaches the box.
                e.Handled = true;
            }
            else e.Handled = false;
        }

    }


    /// <summary>
    /// 杆编号查询编号名称查询字典
    /// </summary>
    public class CodeDic
    {
        public string Text { get; set; }

        /// <summary>
        /// The two-character prefix compared against the first two boxes.
        /// </summary>
        public string Code { get; set; }

        public CodeDic()
        {
            
        }

        /// <summary>
        /// Eleven static entries with codes "50" through "60".
        /// </summary>
        public static List<CodeDic> DataSource = new List<CodeDic>()
        {
            new CodeDic{Text ="南头所",Code= "50" },
            new CodeDic{Text ="南山所", Code="51"},
            new CodeDic{Text ="沙河所", Code="52"},
            new CodeDic{Text ="粤海所", Code="53"},
            new CodeDic{Text ="蛇口所", Code="54"},
            new CodeDic{Text ="招商所", Code="55"},
            new CodeDic{Text ="西丽所", Code="56"},
            new CodeDic{Text ="桃源所", Code="57"},
            new CodeDic{Text ="高新所", Code="58"},
            new CodeDic{Text ="塘朗所", Code="59"},
            new CodeDic{Text ="深湾所", Code="60"},
        };
    }

}
