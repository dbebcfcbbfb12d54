/*
 * Polls a controller through the web API and mirrors five kinds of axis position into bindable
 * lists of AxisLoc. The constructor fills each list with AxisNum blank entries. Start points the
 * API client at the current machine's IP and launches a background loop, which Stop ends through
 * the shared cancellation token source. The loop first reads the unit system and axis count. It
 * then fetches machine, absolute, relative, remaining and work positions once per second and
 * copies them by position into the existing list entries.
 */
using PrideTro.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace PrideTro.Monitor
{
    internal class AxisViewModel : ViewModelBase, IDataCatcher
    {
        /// <summary>
        /// Created anew by each Start and null until then, which is why Stop uses a
        /// null-conditional call.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource = null;
        private List<AxisLoc> workAxes;

        public List<AxisLoc> WorkAxes
        {
            get { return workAxes; }
            set
            {
                // Reference comparison: assigning the same list instance does nothing, while a
                // different list raises a notification even if its contents are identical.
                if (Equals(workAxes, value))
                    return;
                workAxes = value;
                OnPropertyChanged(nameof(WorkAxes));
            }
        }

        private List<AxisLoc> remainAxes;

        public List<AxisLoc> RemainAxes
        {
            get { return remainAxes; }
            set 
            {
                if (Equals(remainAxes, value))
                    return;
                remainAxes = value;
                OnPropertyChanged(nameof(RemainAxes));
            }
        }

        private List<AxisLoc> relativeAxes;

        public List<AxisLoc> RelativeAxes
        {
            get { return relativeAxes; }
            set 
            {
                if (Equals(relativeAxes, value))
                    return;
                relativeAxes = value;
                OnPropertyChanged(nameof(RelativeAxes));
            }
        }

        private List<AxisLoc> absAxes;

        public List<AxisLoc> AbsAxes
        {
            get { return absAxes; }
            set 
            {
                if (Equals(absAxes, value))
                    return;
                absAxes = value;
                OnPropertyChanged(nameof(AbsAxes));
            }
        }

        private List<AxisLoc> machineAxes;

        public List<AxisLoc> MachineAxes
        {
            get { return machineAxes; }
            set 
            {
                if (Equals(machineAxes, value))
                    return;
                machineAxes = value;
                OnPropertyChanged(nameof(MachineAxes));
            }
        }

        /// <summary>
        /// One client per view model; Start sets its IP from the current machine before any request
        /// is made.
        /// </summary>
        private INcLinkerWebApi _webApi=NcLinkerWebApiFactory.CreateInstance();

        private bool isMetric = true;

        public bool IsMetric
        {
            get { return isMetric; }
            set 
            {
                if (isMetric == value)
                    return;
                isMetric = value;
                OnPropertyChanged(nameof(IsMetric));
            }
        }

        /// <summary>
        /// Defaults to five, which is the list size the constructor uses; GetData also caps the
        /// reported count at five.
        /// </summary>
        private int axisNum = 5;

        public int AxisNum
        {
            get { return axisNum; }
            set 
            { if (axisNum==value) return;
                axisNum = value; OnPropertyChanged(nameof(AxisNum)); }
        }


        public AxisViewModel()
        {
            // Each list gets AxisNum placeholder entries (five at this point) so
            // UpdateAxisLocation can write into them by index.
            WorkAxes=InitialList(AxisNum);

            RemainAxes = InitialList(AxisNum);

            RelativeAxes = InitialList(AxisNum);

            AbsAxes = InitialList(AxisNum);

            MachineAxes = InitialList(AxisNum);

            Language = new AxisLanguageModel();
        }

        private List<AxisLoc> InitialList(int size)
        {
            // The range only supplies the count; for size 5 this yields five separate AxisLoc
            // instances whose name and value are null.
            return Enumerable.Range(1, size).Select(i => new AxisLoc()).ToList();
        }


        public void Start()
        {
            // CurrentMachine of the running App supplies the address used for every following
            // request.
            var machine = (Application.Current as App).CurrentMachine;
            _webApi.IP = machine.IP;
            cancellationTokenSource = new CancellationTokenSource();
            // GetData returns at once; polling continues on the thread pool until this source is
            // cancelled.
            GetData(cancellationTokenSource);

        }

        public void Stop()
        {
            // Only requests cancellation; the loop sees it at its next check, after the current
            // round and its delay of up to one second.
            cancellationTokenSource?.Cancel();
        }


        private void UpdateAxisLocation(Dictionary<string, string> values, List<AxisLoc> models)
        {
            // Pairs each dictionary entry with its position in the dictionary's enumeration order,
            // so for example the third entry is written to models[2].
            foreach (var valueWithIndex in values.Select((value, index) => new { value, index }))
            {
                // Entries past the end of the list are ignored, so with five models a sixth
                // returned axis is dropped; fewer entries leave the remaining models unchanged.
                if (models.Count > valueWithIndex.index)
                {
                    models[valueWithIndex.index].AxisName = valueWithIndex.value.Key;
                    models[valueWithIndex.index].AxisValue = valueWithIndex.value.Value;
                }
            }
        }

        private void GetData(CancellationTokenSource  cts)
        {
            

            // Runs on the thread pool, so every property change below is raised from a background
            // thread.
            Task.Run(async () => 
            {
                var unitResult=await _webApi.NcUnit();
                // State 0 is treated as success; on any other state IsMetric keeps its previous
                // value.
                if (unitResult.State == 0)
                {
                    // Values of 0 means metric; any other number sets IsMetric to false.
                    IsMetric = unitResult.Values == 0;
                }
                var axNumResult = await _webApi.AxisNum();
                if (axNumResult.State == 0)
                {
                    // Clamped to at most five: a reported 8 gives 5, and 3 stays 3.
                    AxisNum = axNumResult.Values > 5 ? 5 : axNumResult.Values;
                }
                // Checked once per round, so cancellation takes effect between rounds, never in
                // the middle of the requests.
                while (!cts.IsCancellationRequested)
                {
                    System.Console.WriteLine("Monitor:dododod");
                    // .Result waits on this thread for the request; a position request with a
                    // non-zero state is skipped, and that list keeps its old values.
                    var mchLocResult=_webApi.GetMchLoc().Result;
                    if (mchLocResult.State == 0)
                        UpdateAxisLocation(mchLocResult.Values, MachineAxes);

                    var absLocResult = _webApi.GetAbsLoc().Result;
                    if (absLocResult.State == 0)
                        UpdateAxisLocation(absLocResult.Values, AbsAxes);

                    var relatvLocResult = _webApi.GetRelatvLoc().Result;
                    if (relatvLocResult.State == 0)
                        UpdateAxisLocation(relatvLocResult.Values, RelativeAxes);

                    var remainLocResult=_webApi.GetRemainLoc().Result;
                    if (remainLocResult.State == 0)
                        UpdateAxisLocation(remainLocResult.Values, RemainAxes);

                    var workLocResult=_webApi.GetWorkLoc().Result;
                    if (workLocResult.State == 0)
                        UpdateAxisLocation(workLocResult.Values, WorkAxes);
                    
                    // The pause follows each round, so one cycle lasts the five requests' time
                    // plus one second.
                    await Task.Delay(1000);
                }

            });
        }



    }
}
