/*
 * Shows a capture panel that combines face, vehicle and non-motor results and turns a Kafka
 * subscription on and off with it. On Loaded it reads the server entry keyed 380 and builds the
 * consumer from that entry's address, so Expand depends on Loaded having run first. Init
 * subscribes the child containers and this control to capture events once. Each event handler adds
 * its item to a child container on the UI thread. Expand switches between the expanded page (index
 * 0) and the collapsed page (index 1). Collapsing cancels the subscription and clears the
 * children; expanding starts a new subscription on a background task.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DorriRo.Control.FlowCover;
using DorriRo.Core.Events;
using DorriRo.Core.Kafka;
using DorriRo.Core.ViewModels;
using DorriRo.Model.Dal;
using DorriRo.DataCache;
using DorriRo.Model.Sys;
namespace DorriRo.Control.FlowCover
{
    /// <summary>
    /// CaptureContainer.xaml 的交互逻辑
    /// </summary>
    public partial class CaptureContainer : UserControl
    {
        /// <summary>
        /// Source for the running subscription's token; null before the first expand, and once
        /// cancelled it lets the next expand start a new subscription.
        /// </summary>
        CancellationTokenSource ctsToken;
        /// <summary>
        /// Makes Init subscribe only on its first call, so handlers are not registered twice.
        /// </summary>
        bool isInit = false;

        /// <summary>
        /// Set by the Loaded handler and null until then; server has the same lifetime.
        /// </summary>
        KafkaConsumer kafkaConsumer = null;
        ServerInfo server = null;

        /// <summary>
        /// 是否抓取机动车
        /// </summary>
        bool isCapVehicle = false;

        /// <summary>
        /// 是否抓取非机动车
        /// </summary>
        bool isCapNonmotor = false;

        /// <summary>
        /// 抓拍通道
        /// </summary>
        public string ChanNo { get; set; } = string.Empty;

        public CaptureContainer()
        {
            InitializeComponent();
            // Created on load rather than in the constructor; Expand reads both server and
            // kafkaConsumer.
            this.Loaded += (sender, e)=> {
                server = ServerInfoCache.GetServerInfo((ushort)380);
                // Joins IP and port with a colon into host:port form for the consumer.
                string serverIp = server.IP + ":" + server.Port;
                kafkaConsumer = new VideoStructKafkaConsumer(serverIp, SysConsts.userName);
            };
        }

        public void Init()
        {
            if (!this.isInit)
            {
                faceContainer.Init();
                // UIThread delivery plus true for keepSubscriberReferenceAlive makes Prism hold
                // this handler strongly, so it keeps firing for the control's lifetime.
                SysStaticCache.EventAggregator.GetEvent<VehicleEvent>().Subscribe(CaptureVehicleEventHandler, Prism.Events.ThreadOption.UIThread, true);
                SysStaticCache.EventAggregator.GetEvent<NonmotorEvent>().Subscribe(CaptureNonmotorEventHandler, Prism.Events.ThreadOption.UIThread, true);
                this.isInit = true;
            }
        }
        private void CaptureVehicleEventHandler(EventDataContext arg)
        {
            // The as cast yields null for any other payload type, and that null is passed on to
            // the container unchanged.
            VehicleInfoViewModel vehicle = arg.ParameterData as VehicleInfoViewModel;
            this.Dispatcher.Invoke(() =>
            {
                // Only the vehicle container is made visible here; the non-motor container's
                // visibility is never changed by this class.
                this.vehContainer.Visibility = Visibility.Visible;
                this.vehContainer.AddVehicle(vehicle);
                // The two capture flags are set here and in the non-motor handler and are never
                // reset, not even when Expand clears the containers.
                this.isCapVehicle = true;
                ShowSplit();
            });
        }

        private void CaptureNonmotorEventHandler(EventDataContext arg)
        {
            NonmotorInfoViemModel info = arg.ParameterData as NonmotorInfoViemModel;
            this.Dispatcher.Invoke(() =>
            {
                this.nonContainer.AddData(info);
                this.isCapNonmotor = true;
                ShowSplit();
            });
        }

        //进行抓拍按钮
        private void btnCollect_Click(object sender, RoutedEventArgs e)
        {
            this.Expand();
        }

        public void Expand()
        {
            // Index 0 is the expanded page, so this branch collapses the panel.
            if (this.transContainer.SelectedIndex == 0)
            {
                if (this.ctsToken != null)
                {
                    // Cancelling the token that was passed to Subscribe is what stops the
                    // background consumer.
                    this.ctsToken.Cancel();
                }
                this.transContainer.SelectedIndex = 1;
                btnImgTrans.Angle = 0;
                btnCollect.ToolTip = "展开";
                // Clears the displayed cards and counters of all three children.
                this.faceContainer.Clear();
                this.vehContainer.Clear();
                this.nonContainer.Clear();
            }
            else
            {
                // Starts a subscription only when none is live, so repeated expands never run two
                // consumer loops at once.
                if (this.ctsToken == null || this.ctsToken.IsCancellationRequested )
                {
                    Init();
                    this.ctsToken = new CancellationTokenSource();
                    CancellationToken token = this.ctsToken.Token;
                    Task.Factory.StartNew(() =>
                    {
                        // The topic is the part of Descrip before the first slash; for example,
                        // "video/x" gives "video". Without a slash, no subscription starts.
                        if (!String.IsNullOrEmpty(server.Descrip) && server.Descrip.IndexOf('/') > -1)
                        {
                            string topic = server.Descrip.Split('/')[0];
                            kafkaConsumer.Subscribe(topic, token, 200, this.ChanNo);
                        }
                    });

                }
                
                this.transContainer.SelectedIndex = 0;
                btnImgTrans.Angle = 180;
                btnCollect.ToolTip = "隐藏";
            }
        }
        /// <summary>
        /// Shows the split only after both a vehicle and a non-motor capture have arrived, and
        /// nothing here hides it again.
        /// </summary>
        private void ShowSplit()
        {
            if (isCapNonmotor && isCapVehicle)
            {
                this.splitGrid.Visibility = Visibility.Visible;
            }
        }
    }
}
