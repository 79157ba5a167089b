/*
 * Drives a WPF pager with first, previous, next, last and jump-to-page controls. PageIndex,
 * PageSize, TotalCount and PageCount are dependency properties, and their CLR setters also copy
 * the value into a private field and refresh the buttons. Setting TotalCount derives PageCount
 * from PageSize, and any PageCount change re-runs SetPageButtonEnabled through its metadata
 * callback. Each click handler moves PageIndex, then raises the bubbling Paging routed event
 * carrying the page size and the new index, so a parent can load that page.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DorriRo.Control.WPF
{
    /// <summary>
    /// PagingControl.xaml 的交互逻辑
    /// </summary>
    public partial class PagingControl : UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Bubbling routing lets a handler on any ancestor element catch Paging from this control.
        /// </summary>
        public static readonly RoutedEvent PagingEvent = EventManager.RegisterRoutedEvent("Paging", RoutingStrategy.Bubble, typeof(PagingControlEventHandler), typeof(PagingControl));
        public static readonly DependencyProperty PageIndexProperty = DependencyProperty.Register("PageIndex", typeof(int), typeof(PagingControl));
        public static readonly DependencyProperty PageSizeProperty = DependencyProperty.Register("PageSize", typeof(int), typeof(PagingControl), new PropertyMetadata(15));
        public static readonly DependencyProperty TotalCountProperty = DependencyProperty.Register("TotalCount", typeof(int), typeof(PagingControl));
        /// <summary>
        /// WPF runs this callback whenever the stored value changes, even from bindings or markup
        /// that skip the CLR setter. Without it, those sources would leave the buttons stale.
        /// </summary>
        public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(PagingControl), new PropertyMetadata(0, (d, e) => {
            PagingControl c = d as PagingControl;
            c.SetPageButtonEnabled();
        }));

        /// <summary>
        /// Each CLR setter writes these alongside its dependency property, but the getters read the
        /// dependency properties.
        /// </summary>
        int _pageIndex = 0;
        int _pageSize = 15;
        int _totalCount = 0;
        int _pageCount = 0;

        public PagingControl()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(UserControl_Loaded);
        }

        public event PagingControlEventHandler Paging
        {
            add { this.AddHandler(PagingEvent, value); }
            remove { this.RemoveHandler(PagingEvent, value); }
        }

        /// <summary>
        /// Returns to page 1 and recomputes the page count for the new size. No Paging event is
        /// raised here, so the caller loads the first page itself.
        /// </summary>
        public void ResetPaging(int pageSize,int sourceCount)
        {
            this.PageIndex = 1;
            this.PageSize = pageSize;
            this.TotalCount = sourceCount;
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Only this setter and JumpIndex raise PropertyChanged in this class. Values set through a
        /// binding go straight to the dependency property and skip this refresh.
        /// </summary>
        public int PageIndex
        {
            get { return (int)GetValue(PageIndexProperty); }
            set
            {
                SetValue(PageIndexProperty, value);

                _pageIndex = value;
                RaisePropertyChanged("PageIndex");
                SetPageButtonEnabled();
            }
        }

        public int PageSize
        {
            get { return (int)GetValue(PageSizeProperty); }
            set
            {
                SetValue(PageSizeProperty, value);

                _pageSize = value;
                SetPageButtonEnabled();
            }
        }

        public int TotalCount
        {
            get { return (int)GetValue(TotalCountProperty); }
            set
            {
                SetValue(TotalCountProperty, value);

                _totalCount = value;
                // PageSize must be set first, because the count divides by PageSize (15 until it is
                // set by code, markup or a binding). For example, 31 items at 15 per page give
                // Ceiling(2.07) = 3 pages.
                _pageCount = (int)Math.Ceiling(_totalCount * 1.0 / PageSize);
                // Assigning through the property also runs its setter and the metadata callback,
                // so the buttons refresh here as well as below.
                PageCount = (int)Math.Ceiling(_totalCount * 1.0 / PageSize);
 
                SetPageButtonEnabled();
            }
        }

        public int PageCount
        {
            get { return (int)GetValue(PageCountProperty); }
            set
            {
                SetValue(PageCountProperty, value);

                _pageCount = value;
                SetPageButtonEnabled();
            }
        }

        /// <summary>
        /// Picks the button states from PageCount and PageIndex. For example, with 3 pages, index 3
        /// disables next and last and enables previous, while index 1, or 0, disables previous
        /// only.
        /// </summary>
        public void SetPageButtonEnabled()
        {
            //每页面大于1才会显示
            if (PageCount <= 1)
            {
                // The first-page button is never changed here, so it stays clickable in every
                // state.
                btnPageDown.IsEnabled = false;
                btnPageUp.IsEnabled = false;
                btnEndPage.IsEnabled = false;
            }
            else
            {
                if (PageIndex == PageCount)
                {
                    btnPageDown.IsEnabled = false;
                    btnPageUp.IsEnabled = true;
                    btnEndPage.IsEnabled = false;
                }
                else if (PageIndex <= 1)
                {
                    btnPageDown.IsEnabled = true;
                    btnPageUp.IsEnabled = false;
                    btnEndPage.IsEnabled = true;
                }
                else
                {
                    btnPageDown.IsEnabled = true;
                    btnPageUp.IsEnabled = true;
                    btnEndPage.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Re-evaluates once the control is loaded, so values applied by markup or bindings before
        /// then show up in the buttons.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            SetPageButtonEnabled();
        }

        private void btnFirstPage_Click(object sender, RoutedEventArgs e)
        {
            PageIndex = 1;
            SetPageButtonEnabled();
            // The event is raised after the index and buttons are updated, so handlers read the
            // new page.
            PagingControlEventArgs eventArgs = new PagingControlEventArgs(PageSize, PageIndex);
            eventArgs.RoutedEvent = PagingEvent;
            RaiseEvent(eventArgs);
        }

        private void btnPageDown_Click(object sender, RoutedEventArgs e)
        {
            // btnPageDown advances to the next page; the buttons disabled at the last page keep
            // this in range.
            PageIndex = PageIndex + 1;

            SetPageButtonEnabled();
            PagingControlEventArgs eventArgs = new PagingControlEventArgs(PageSize, PageIndex);
            eventArgs.RoutedEvent = PagingEvent;
            RaiseEvent(eventArgs);
        }

        private void btnPageUp_Click(object sender, RoutedEventArgs e)
        {
            PageIndex = PageIndex - 1;

            SetPageButtonEnabled();
            PagingControlEventArgs eventArgs = new PagingControlEventArgs(PageSize, PageIndex);
            eventArgs.RoutedEvent = PagingEvent;
            RaiseEvent(eventArgs);
        }

        private void btnEndPage_Click(object sender, RoutedEventArgs e)
        {
            // Jumps to the last page, which is PageCount.
            PageIndex = PageCount;

            SetPageButtonEnabled();
            PagingControlEventArgs eventArgs = new PagingControlEventArgs(PageSize, PageIndex);
            eventArgs.RoutedEvent = PagingEvent;
            RaiseEvent(eventArgs);
        }

        public void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// btJump_Click reads txtPageIndex.Text directly rather than this property.
        /// </summary>
        private string jumpIndex;
        public string JumpIndex
        {
            get
            {
                return this.jumpIndex;
            }
            set
            {
                this.jumpIndex = value;
                this.RaisePropertyChanged("JumpIndex");
            }
        }
        #region Jump 事件处理
        private void btJump_Click(object sender, RoutedEventArgs e)
        {
            string indexStr = txtPageIndex.Text;
            int index = -1;
            // Text that is not an integer is silently ignored.
            if (!int.TryParse(indexStr, out index))
            {
                return;
            }
            // The page count is recomputed from the current TotalCount and PageSize before the
            // range check. For example, 31 items at 15 per page give 3 pages, so an input of 4 or
            // 0 returns without paging.
            PageCount = (int)Math.Ceiling(TotalCount * 1.0 / PageSize);
            if (index <= 0 || PageCount < index) return;
            else
            {
                // The PageIndex setter refreshes the buttons, so no separate SetPageButtonEnabled
                // call is needed before raising the event.
                PageIndex = index;
                PagingControlEventArgs eventArgs = new PagingControlEventArgs(PageSize, PageIndex);
                eventArgs.RoutedEvent = PagingEvent;
                RaiseEvent(eventArgs);
            }
        }
        #endregion
        #region 未知验证错误
        private void TextBox_Error(object sender, System.Windows.Controls.ValidationErrorEventArgs e)
        {

        }
        #endregion
    }
}
