/*
 * Drives the virtual panel page for the machine currently chosen in the app. It points the web API
 * client at that machine, builds the light and function lists, and polls the state of every entry
 * on a background task while the page is visible. Appearing starts a loop and disappearing cancels
 * it. Each loop runs only while its own token source is the current one.
 */
using PrideTro.Resources.Localization;
using PrideTro.Utils;
using PrideTro.VirtualPanel.Models;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PrideTro.VirtualPanel.ViewModels
{
    class VirtualPanleViewModel : ViewModelBase
    {
        private INcLinkerWebApi _webApi = NcLinkerWebApiFactory.CreateInstance();


        public VirtualPanleViewModel()
        {
            var machine = ((App)App.Current).CurrentMachine;
            // The IP is set before BaseUri is read below, so the image base is taken after the
            // client has been pointed at this machine.
            _webApi.IP = machine.IP;

            // For example, a title T and a machine named M give "T - M".
            PageTitle = language.TitleVirtualPanel + " - " + ((App)App.Current).CurrentMachine.Name;

            VirtualPanelModel panel = new VirtualPanelModel(_webApi.BaseUri.ToString());
            Lights = panel.GetLightModel();
            PLCs = panel.GetPLCModel();
            _ImageTest =  System.IO.Path.Combine(_webApi.BaseUri.ToString(), @"Assets/Image/VirtualPanel/Edit.png");
        }

        #region 属性
        private string _ImageTest;
        public string ImageTest
        {
            get => _ImageTest;
            set
            {
                if (string.Equals(_ImageTest, value, StringComparison.Ordinal))
                {
                    return;
                }

                _ImageTest = value;
                OnPropertyChanged(nameof(ImageTest));
            }
        }

        private string _pageTitle;
        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                if (string.Equals(_pageTitle, value, StringComparison.Ordinal))
                {
                    return;
                }

                _pageTitle = value;
                OnPropertyChanged(nameof(PageTitle));
            }
        }

        private List<LightStatus> _Lights;
        public List<LightStatus> Lights
        {
            get => _Lights;
            set
            {
                // Reference equality: assigning the same list again raises nothing. Polling
                // changes entries in place and relies on their own notifications.
                if (Equals(_Lights, value))
                {
                    return;
                }

                _Lights = value;
                OnPropertyChanged(nameof(Lights));
            }
        }

        private List<PLCStatus> _PLCs;
        public List<PLCStatus> PLCs
        {
            get => _PLCs;
            set
            {
                if (Equals(_PLCs, value))
                {
                    return;
                }

                _PLCs = value;
                OnPropertyChanged(nameof(PLCs));
            }
        }
        #endregion


        /// <summary>
        /// Each read of these properties creates a new Command around the same handler; both
        /// handlers ignore their argument.
        /// </summary>
        public Command<ElementEventObject> AppearingCommand => new Command<ElementEventObject>(AppearingExecute);
        public Command<ElementEventObject> DisappearingCommand => new Command<ElementEventObject>(DisappearingExecute);

        private void AppearingExecute(ElementEventObject obj)
        {
            Start();
        }

        private void DisappearingExecute(ElementEventObject obj)
        {
            Stop();
        }

        #region 业务方法
        CancellationTokenSource? cancellationTokenSource = null;

        public void Start()
        {
            // A new source for each start. Replacing the field makes cts ==
            // cancellationTokenSource false for any older loop, which then exits at its next
            // check.
            cancellationTokenSource = new CancellationTokenSource();
            GetData(cancellationTokenSource);
        }

        private void GetData(CancellationTokenSource cts)
        {
            Task.Factory.StartNew(() =>
            {
                // Checked only here, so after Stop the current round still finishes its queries
                // and its sleep before the loop ends.
                while (cts.IsCancellationRequested == false && cts == cancellationTokenSource)
                {
                    for(int i = 0; i < Lights.Count; i++)
                    {
                        LightStatus lightStatus = Lights[i];
                        // Each query blocks the background thread until it completes. A failed
                        // result leaves IsOn at its last value instead of switching it off.
                        var lightResult = _webApi.GetVirtualPanelStatus(lightStatus.Api).Result;
                        if (lightResult.State == Enums.NcLinkerWebApiResultStateType.Succeed)
                        {
                            lightStatus.IsOn = lightResult.Values;
                        }
                    }

                    for (int i = 0; i < PLCs.Count; i++)
                    {
                        PLCStatus status = PLCs[i];
                        var plcResult = _webApi.GetVirtualPanelStatus(status.Api).Result;
                        if (plcResult.State == Enums.NcLinkerWebApiResultStateType.Succeed)
                        {
                            status.IsOn = plcResult.Values;
                        }
                    }

                    // A round is 20 sequential queries (9 lights, 11 functions) followed by a 2000
                    // ms pause, so rounds start at least two seconds apart.
                    Thread.Sleep(2000);
                }
            });
        }

        public void Stop()
        {
            // Before the first Start the field is null and nothing happens.
            cancellationTokenSource?.Cancel();
        }
        #endregion
    }
}
