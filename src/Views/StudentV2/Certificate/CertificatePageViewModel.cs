/*
 * Loads a student's per-subject term results into a bindable list, first from a per-user cache and
 * otherwise from a results web API, and offers a refresh command that downloads them again.
 * Construction starts InitiatePage, which sets defaults and awaits LoadData. RefreshCmd runs
 * ExecuteRefresCmd, which repeats the download path without reading the cache. Both download paths
 * take the first non-empty term block of each response element, strip a fixed substring from
 * subject names, sort subjects by maximum descending, append a total row and a percentage row, and
 * store the list in the cache under "Certificate". IsThereData is recomputed from the list count
 * at the end of each run.
 */
using System;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;
using MELVILIN.InfraStructure;
using static MELVILIN.Models.TermResult;
using MELVILIN.Views.StudentV2.Master;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Prism.Commands;
using Xamarin.Forms;

namespace MELVILIN.Views.StudentV2.Certificate
{
    using MELVILIN.Models;
    using System.Linq;

    public class CertificatePageViewModel : InfraStructure.V2.StudentViewModelBase
    {
        string _ItemTemplate;
        /// <summary>
        /// Backing list for the view; each load assigns a new collection instead of clearing this
        /// one.
        /// </summary>
        ObservableCollection<TermResultSubject> subjectsresultlist;
        UserInfoData USINfo;
        bool _IsRefreshing;

        /// <summary>
        /// Created on the first read of RefreshCmd and reused after that.
        /// </summary>
        Prism.Commands.DelegateCommand _RefreshCmd;

        public CertificatePageViewModel(MELVILIN.Views.StudentV2.Master.MasterPageViewModel masterVM) : base(masterVM)
        {
            // InitiatePage is async void, so the constructor returns before loading finishes;
            // until LoadData completes, the view sees an empty list and IsThereData false.
            InitiatePage();
        }

        /// <summary>
        /// Defaults are set before the await so the view binds to a non-null empty list while data
        /// is being fetched.
        /// </summary>
        async void InitiatePage()
        {
            IsThereData = false;
            IsRefreshing = false;
            Title = "My Teachers Page";
            ItemTemplate = "Template2";
            SubjectsResultList = new ObservableCollection<TermResultSubject>();

            await LoadData();
        }

        public string ItemTemplate
        {
            get { return _ItemTemplate; }
            set
            {
                SetProperty(ref _ItemTemplate, value);
            }
        }

        public ObservableCollection<TermResultSubject> SubjectsResultList
        {
            get { return subjectsresultlist; }
            set
            {
                SetProperty(ref subjectsresultlist, value);
            }
        }

        #region LoadData

        /// <summary>
        /// Cache-first loader guarded by IsBusy, so a call made while another is in progress does
        /// nothing. A cached list is used as it is, and the API is called only on a cache miss with
        /// connectivity. On a non-success HTTP status the list is left as it was, which after
        /// InitiatePage is empty.
        /// </summary>
        async Task LoadData()
        {
            if (!IsBusy)
            {
                IsBusy = true;

                // The cache is scoped by the user's login name, so each user keeps a separate
                // "Certificate" entry.
                Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);

                ObservableCollection<TermResultSubject> cacheItems = await cache.GetObject<ObservableCollection<TermResultSubject>>("Certificate");

                // The cached list was stored after sorting and after the total and percentage rows
                // were added, so it is not sorted or extended again here.
                if (cacheItems != null)
                {
                    SubjectsResultList = new ObservableCollection<TermResultSubject>();
                    foreach (TermResultSubject item in cacheItems)
                    {
                        // The same substring removal used on download is applied again to cached
                        // items.
                        item.subject = item.subject.Replace("البحث", "");
                        SubjectsResultList.Add(item);
                    }
                }
                else
                {
                    if (Utilities.DoIHaveInternet())
                    {
                        using (var httpClient = new HttpClient())
                        {
                            try
                            {
                                USINfo = new UserInfoData();

                                // The request URL is the address returned by
                                // Utilities.ServerAddress with the user's CivilID appended.
                                var uri = Utilities.ServerAddress("https://results.example/api/results/") + MasterVM.studentSetting.userInfo.CivilID;

                                var response = await httpClient.GetAsync(uri);
                                // Declared outside the loop, so it keeps the value from the last
                                // response element that had a term; elements without a term do not
                                // reset it.
                                JObject Term2Result = null;


                                if (response.IsSuccessStatusCode)
                                {
                                    var TermSubjectsResult = new System.Collections.Generic.List<TermResultSubject>();
                                    string content = await response.Content.ReadAsStringAsync();
                                    JArray jsonResponse = JArray.Parse(content);

                                    // Each element's "Results" object is checked from Term1 to
                                    // Term5, and the first entry whose string form is not empty is
                                    // chosen. For example, if Term1 is empty and Term2 and Term3
                                    // are both present, Term2 is used. When several elements carry
                                    // a term, the subjects of the later one overwrite the earlier
                                    // ones.
                                    foreach (JToken t in jsonResponse)
                                    {
                                        JObject jResults = (JObject)t["Results"];

                                        if (!string.IsNullOrEmpty(Convert.ToString(jResults["Term1"])))
                                        {
                                            Term2Result = (JObject)jResults["Term1"];
                                        }
                                        else if (!string.IsNullOrEmpty(Convert.ToString(jResults["Term2"])))
                                        {
                                            Term2Result = (JObject)jResults["Term2"];
                                        }
                                        else if (!string.IsNullOrEmpty(Convert.ToString(jResults["Term3"])))
                                        {
                                            Term2Result = (JObject)jResults["Term3"];
                                        }
                                        else if (!string.IsNullOrEmpty(Convert.ToString(jResults["Term4"])))
                                        {
                                            Term2Result = (JObject)jResults["Term4"];
                                        }
                                        else if (!string.IsNullOrEmpty(Convert.ToString(jResults["Term5"])))
                                        {
                                            Term2Result = (JObject)jResults["Term5"];
                                        }

                                        if (Term2Result != null)
                                        {
                                            var TermSubjects = (JArray)Term2Result["Subjects"];

                                            TermSubjectsResult = JsonConvert.DeserializeObject<System.Collections.Generic.List<TermResultSubject>>(TermSubjects.ToString());
                                        }
                                    }

                                    // The total and percentage read below come from the same term
                                    // object as the subjects, because both are taken from the last
                                    // matching element.
                                    if (Term2Result != null)
                                    {
                                        SubjectsResultList = new ObservableCollection<TermResultSubject>();

                                        foreach (TermResultSubject item in TermSubjectsResult)
                                        {
                                            item.subject = item.subject.Replace("البحث", "");
                                            SubjectsResultList.Add(item);
                                        }

                                        // Sorting happens before the two summary rows are added,
                                        // so those rows stay at the end. Example: maximums 50,
                                        // 100, 100 become 100, 100, 50, with ties in input order
                                        // because OrderByDescending is stable, followed by the
                                        // total row and then the percentage row.
                                        SubjectsResultList = new ObservableCollection<TermResultSubject>(SubjectsResultList.OrderByDescending(x => x.maximum));

                                        SubjectsResultList.Add(new TermResultSubject()
                                        {
                                            mark = Term2Result["total"].ToString(),
                                            subject = "المجموع"
                                        });

                                        // The percentage value gets a "%" suffix, so a value of
                                        // 87.5 displays as "87.5%".
                                        SubjectsResultList.Add(new TermResultSubject()
                                        {
                                            mark = Term2Result["percentage"].ToString() + "%",
                                            subject = "النسبة المئوية"
                                        });

                                        // Flush runs after InsertObject so the entry is persisted
                                        // before the method goes on.
                                        await cache.InsertObject("Certificate", SubjectsResultList);
                                        await cache.Flush();
                                    }
                                    else
                                    {
                                        // When no element had a term, the list is emptied and the
                                        // cached entry removed, so a later LoadData does not show
                                        // old results.
                                        SubjectsResultList = new ObservableCollection<TermResultSubject>();
                                        await cache.RemoveObject("Certificate");
                                        await cache.Flush();
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // Any exception in the download, parse or cache-write steps leaves
                                // an empty list and clears the cached entry.
                                SubjectsResultList = new ObservableCollection<TermResultSubject>();
                                await cache.RemoveObject("Certificate");
                                await cache.Flush();
                            }
                        }
                    }
                }

                // Ensures the view never binds to a null list after a load.
                if (SubjectsResultList == null)
                    SubjectsResultList = new ObservableCollection<TermResultSubject>();

                // The count includes the two summary rows, so any successful term result gives at
                // least two rows and sets IsThereData.
                if (SubjectsResultList?.Count > 0)
                    IsThereData = true;
                else
                    IsThereData = false;

                IsBusy = false;
            }
        }

        #endregion

        public bool IsRefreshing
        {
            get { return _IsRefreshing; }
            set
            {
                SetProperty(ref _IsRefreshing, value);
            }
        }

        /// <summary>
        /// The command is built once and then returned on every later read.
        /// </summary>
        public DelegateCommand RefreshCmd => _RefreshCmd ?? (_RefreshCmd = new DelegateCommand(ExecuteRefresCmd));

        /// <summary>
        /// Unlike LoadData, this neither reads the cache nor consults IsBusy; when online it always
        /// requests fresh results and rewrites or clears the cache entry based on the response.
        /// </summary>
        async void ExecuteRefresCmd()
        {
            try
            {
                IsRefreshing = true;

                Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);

                if (Utilities.DoIHaveInternet())
                {
                    using (var httpClient = new HttpClient())
                    {
                        try
                        {
                            USINfo = new UserInfoData();

                            var uri = Utilities.ServerAddress("https://results.example/api/results/") + MasterVM.studentSetting.userInfo.CivilID;

                            var response = await httpClient.GetAsync(uri);
                            JObject Term2Result = null;


                            // On a non-success status, the current list and the cache entry are
                            // both left unchanged.
                            if (response.IsSuccessStatusCode)
                            {
                                var TermSubjectsResult = new System.Collections.Generic.List<TermResultSubject>();
                                string content = await response.Content.ReadAsStringAsync();
                                JArray jsonResponse = JArray.Parse(content);

                                // Uses the same term selection as LoadData: the first non-empty of
                                // Term1 to Term5 per element, with the last element that has a
                                // term deciding the result.
                                foreach (JToken t in jsonResponse)
                                {
                                    JObject jResults = (JObject)t["Results"];

                                    if (!string.IsNullOrEmpty(Convert.ToString(jResults["Term1"])))
                                    {
                                        Term2Result = (JObject)jResults["Term1"];
                                    }
                                    else if (!string.IsNullOrEmpty(Convert.ToString(jResults["Term2"])))
                                    {
                                        Term2Result = (JObject)jResults["Term2"];
                                    }
                                    else if (!string.IsNullOrEmpty(Convert.ToString(jResults["Term3"])))
                                    {
                                        Term2Result = (JObject)jResults["Term3"];
                                    }
                                    else if (!string.IsNullOrEmpty(Convert.ToString(jResults["Term4"])))
                                    {
                                        Term2Result = (JObject)jResults["Term4"];
                                    }
                                    else if (!string.IsNullOrEmpty(Convert.ToString(jResults["Term5"])))
                                    {
                                        Term2Result = (JObject)jResults["Term5"];
                                    }

                                    if (Term2Result != null)
                                    {
                                        var TermSubjects = (JArray)Term2Result["Subjects"];

                                        TermSubjectsResult = JsonConvert.DeserializeObject<System.Collections.Generic.List<TermResultSubject>>(TermSubjects.ToString());
                                    }
                                }

                                if (Term2Result != null)
                                {
                                    SubjectsResultList = new ObservableCollection<TermResultSubject>();

                                    foreach (TermResultSubject item in TermSubjectsResult)
                                    {
                                        item.subject = item.subject.Replace("البحث", "");
                                        SubjectsResultList.Add(item);
                                    }

                                    // Sorted before the summary rows are appended, as in LoadData,
                                    // so the total and percentage rows remain last.
                                    SubjectsResultList = new ObservableCollection<TermResultSubject>(SubjectsResultList.OrderByDescending(x => x.maximum));

                                    SubjectsResultList.Add(new TermResultSubject()
                                    {
                                        mark = Term2Result["total"].ToString(),
                                        subject = "المجموع"
                                    });

                                    SubjectsResultList.Add(new TermResultSubject()
                                    {
                                        mark = Term2Result["percentage"].ToString() + "%",
                                        subject = "النسبة المئوية"
                                    });

                                    // The refreshed list, summary rows included, replaces the
                                    // cached entry that LoadData reads next time.
                                    await cache.InsertObject("Certificate", SubjectsResultList);
                                    await cache.Flush();
                                }
                                else
                                {
                                    SubjectsResultList = new ObservableCollection<TermResultSubject>();
                                    await cache.RemoveObject("Certificate");
                                    await cache.Flush();
                                }
                            }
                        }
                        catch (Exception ex) when (!(ex is HttpRequestException || ex is TaskCanceledException || ex is System.IO.IOException))
                        {
                            // The exception filter lets HttpRequestException,
                            // TaskCanceledException and IOException pass to the outer catch, which
                            // only resets IsRefreshing, so a network failure or timeout keeps the
                            // current list and cache. Other exceptions, such as a JSON parse or
                            // cast error, empty the list and remove the cached entry.
                            SubjectsResultList = new ObservableCollection<TermResultSubject>();
                            await cache.RemoveObject("Certificate");
                            await cache.Flush();
                        }
                    }
                }

                // IsRefreshing is reset on both the normal and the exception path so it does not
                // stay true after a run.
                IsRefreshing = false;
            }
            catch (Exception ex)
            {
                IsRefreshing = false;
            }

            // This runs after both catches, so the list is non-null even when an exception escaped
            // the inner handler.
            if (SubjectsResultList == null)
            {
                SubjectsResultList = new ObservableCollection<TermResultSubject>();
            }

            // IsThereData is recomputed after every refresh, including one that kept the previous
            // list because of a network error.
            if (SubjectsResultList?.Count > 0)
                IsThereData = true;
            else
                IsThereData = false;
        }
    }
}
