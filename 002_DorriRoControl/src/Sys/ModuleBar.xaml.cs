/*
 * Shows a bar of module buttons and highlights the one for the current module. The constructor
 * gathers the ImageButton children of moduleBarContainer into lstModule. Once EventAggregator is
 * set, each ChangeModule message swaps the background image of every button in that list: the
 * button whose Tag matches the message parameter gets the hover image, and the rest get the normal
 * one. InitModule(bool) picks the manager or the default background and button positions.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using DorriRo.Core.Events;
using DorriRo.Model.Sys;
using DorriRo.Skin;
using Prism.Events;

namespace DorriRo.Control.Sys
{
    public partial class ModuleBar : UserControl
    {
        private List<ImageButton> lstModule;
        public IEventAggregator EventAggregator
        {
            set
            {
                // Subscribes on the UI thread with a strong reference, so the handler stays alive
                // as long as the aggregator does. Setting the property again adds a second
                // subscription.
                value.GetEvent<ModuleChangedEvent>().Subscribe(ModuleChangedEventHandler, ThreadOption.UIThread, true);
            }
        }
        public ModuleBar()
        {
            InitializeComponent();
            InitModule();
        }

        private void ModuleChangedEventHandler(EventDataContext arg)
        {
            if (arg.Code == MsgType.ChangeModule)
            {
                foreach (ImageButton btn in lstModule)
                {
                    // Each button in the list needs a Tag, because ToString is called on it. The
                    // match is an exact string comparison with the parameter.
                    if (btn.Tag.ToString() == arg.Parameter)
                    {
                        btn.NormalBackgroundImage = @"pack://application:,,,/DorriRo.Skin;component/MainWindow/Module_Hover.png";
                    }
                    else
                    {
                        btn.NormalBackgroundImage = @"pack://application:,,,/DorriRo.Skin;component/MainWindow/Module_Normal.png";
                    }
                }
            }
        }

        private void InitModule()
        {
            lstModule = new List<ImageButton>();
            // Only direct children are scanned, in their layout order. This must run after
            // InitializeComponent so that the container exists.
            foreach (object obj in moduleBarContainer.Children)
            {
                if (obj is ImageButton btn)
                {
                    lstModule.Add(btn);
                }
            }
        }

        public void InitModule(bool isMgr)
        {
            if (isMgr)
            {
                gridBarBg.Background = SystemResources.GetImageBrush("ModuleBarManager");
                btnVideoModule.Margin = new Thickness(206, 17, 0, 0);
                btnEarlyWarningModule.Margin = new Thickness(311, 28, 0, 0);
                btnAlarmPlanMgrModule.Margin = new Thickness(422, 34, 0, 0);
                btnMarkerModule.Margin = new Thickness(531, 29, 0, 0);
                btnScenesModule.Margin = new Thickness(641, 22, 0, 0);
                btnAbsModule.Margin = new Thickness(744, 11, 0, 0);
            }
            else
            {
                gridBarBg.Background = SystemResources.GetImageBrush("ModuleBarDefault");
                btnVideoModule.Margin = new Thickness(230, 17, 0, 0);
                btnEarlyWarningModule.Margin = new Thickness(359, 28, 0, 0);
                btnMarkerModule.Margin = new Thickness(482, 35, 0, 0);
                btnScenesModule.Margin = new Thickness(605, 30, 0, 0);
                btnAbsModule.Margin = new Thickness(726, 17, 0, 0);
                // Only the default layout hides this button, and the button stays in lstModule.
                btnAlarmPlanMgrModule.Visibility = Visibility.Collapsed;
            }
        }

        
    }
}
