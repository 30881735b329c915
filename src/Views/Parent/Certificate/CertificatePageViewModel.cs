/*
 * Builds the list of subject results shown on a student's certificate page, reading it from a
 * per-user cache when possible and otherwise fetching it over HTTP. InitiatePage, called from the
 * constructor, resets the bound state and runs LoadData, which tries the cache entry keyed by
 * "Certificate" plus the selected student's civil ID before going to the network. RefreshCmd runs
 * ExecuteRefresCmd, which skips the cache read and always fetches when online. Both fetch paths
 * pick a term object from the JSON response, turn its subjects into rows, sort them and append
 * total and percentage rows. They then store the rows under the same cache key, or remove that key
 * when no term is found.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using MELVILIN.InfraStructure;
using MELVILIN.Models;
using static MELVILIN.Models.TermResult;
using MELVILIN.Views.Parent.ParentMaster;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;

namespace MELVILIN.Views.Parent.Certificate
{
    /// <summary>
    /// Exposes SubjectsResultList, ItemTemplate and IsRefreshing as bindable properties through
    /// SetProperty, and reaches the selected student and user settings through MasterVM from the
    /// base class.
    /// </summary>
    public class CertificatePageViewModel:MELVILIN.InfraStructure.V2.ParentViewModelBase
    {
                /// <summary>
                /// Holds the name of the item template for the view; InitiatePage sets it to
                /// "Template2" and nothing here changes it later.
                /// </summary>
                string _ItemTemplate;
                ObservableCollection<TermResultSubject> subjectsresultlist;
                UserInfoData USINfo;
                bool _IsRefreshing;
                /// <summary>
                /// Created on first access of RefreshCmd, so every later read returns the same
                /// command instance.
                /// </summary>
                private DelegateCommand _RefreshCmd;
                /// <summary>
                /// The constructor does not wait for loading to finish, because InitiatePage is
                /// async void; the object is returned while LoadData may still be running.
                /// </summary>
                public CertificatePageViewModel(ParentMasterPageViewModel masterVM) : base(masterVM)
                {
                    InitiatePage();
                }
                /// <summary>
                /// The order matters: SubjectsResultList is set to an empty collection before
                /// LoadData, so the list is empty rather than null if the device is offline and
                /// nothing is cached.
                /// </summary>
                async private void InitiatePage()
                {
                    IsThereData = false;
                    IsRefreshing = false;
                    Title = "";
                    ItemTemplate = "Template2";
                    SubjectsResultList = new ObservableCollection<TermResultSubject>();
                    await LoadData();
                }
                public String ItemTemplate
                {
                    get { return _ItemTemplate; }
                    set
                    {
                        SetProperty(ref _ItemTemplate, value);
                    }
                }
                /// <summary>
                /// Most updates assign a new collection instead of changing this one in place, so
                /// SetProperty raises a change notification each time the list is rebuilt.
                /// </summary>
                public ObservableCollection<TermResultSubject> SubjectsResultList
                {
                    get { return subjectsresultlist; }
                    set
                    {
                        SetProperty(ref subjectsresultlist, value);
                    }
                }
                /// <summary>
                /// Loads the list cache-first: a non-null cached collection is used as is, and the
                /// server is queried only on a cache miss with internet available. Offline with no
                /// cache entry, the list keeps whatever it already held. At the end IsThereData
                /// reflects whether any rows exist.
                /// </summary>
                async Task LoadData()
                {
                    // IsBusy guards against overlapping loads; a call made while another load runs
                    // returns at once and changes nothing.
                    if (!IsBusy)
                    {
                        IsBusy = true;
                       
                        // The cache is scoped by the user's login name, and entries inside it are
                        // scoped by the student's civil ID, so each user and student pair has its
                        // own stored certificate.
                        MELVILIN.InfraStructure.Cache PHHcache = new MELVILIN.InfraStructure.Cache(MasterVM.studentSetting.userInfo.UserLoginName);

                        var SubjectsList = await PHHcache.GetObject<ObservableCollection<TermResultSubject>>("Certificate" + MasterVM.SelectedStudnet.Student_Civil_ID);
                        if (SubjectsList != null)
                        {
                            SubjectsResultList = new ObservableCollection<TermResultSubject>();
                            foreach (TermResultSubject getsingle in SubjectsList)
                            {
                                // Strips that word from each subject name again on cached rows;
                                // the rows were already stripped before being stored, so repeating
                                // the Replace leaves them unchanged.
                                getsingle.subject = getsingle.subject.Replace("البحث", "");
                                SubjectsResultList.Add(getsingle);
                            }
                        }
                        else
                        {
                            if(Utilities.DoIHaveInternet())
                            {
                                using (var http = new HttpClient())
                                {
                                    try
                                    {
                                        USINfo = new UserInfoData();
                                        // The request path ends in the selected student's civil ID
                                        // appended to the address returned by
                                        // Utilities.ServerAddress.
                                        Uri PageUrl = new Uri(Utilities.ServerAddress("https://srvc.ellatec.edu.kw/mymoe/ellatec/results/") +
                                                              MasterVM.SelectedStudnet.Student_Civil_ID);
                                        HttpResponseMessage response = await http.GetAsync(PageUrl);

                                        JObject Term2Result = null;
                                        // A non-success status changes neither the list nor the
                                        // cache, so any earlier rows stay on screen.
                                        if (response.IsSuccessStatusCode)
                                        {
                                            List<TermResultSubject> TermSubjectsResult = new List<TermResultSubject>();

                                            var content = await response.Content.ReadAsStringAsync();
                                            // The body must be a JSON array; if it is not, parsing
                                            // throws and the catch below clears the list and the
                                            // cache entry.
                                            JArray jsonResponse = JArray.Parse(content);
                                            // For each array element, the first non-empty term
                                            // among Term1 through Term5, checked in that order, is
                                            // taken. Term2Result is not reset between elements, so
                                            // an element with no term keeps the previous element's
                                            // term. The subject list comes from the last element
                                            // that had one.
                                            foreach (JToken singleStd in jsonResponse)
                                            {
                                                JObject jResults = (JObject)singleStd["Results"];
                                                // Convert.ToString of a missing key gives an empty
                                                // string, so absent and empty terms are both
                                                // skipped; a term that is present but not a JSON
                                                // object makes the cast throw into the catch.
                                                if (!string.IsNullOrEmpty(Convert.ToString(jResults["Term1"])))
                                                {
                                                    Term2Result = (JObject) jResults["Term1"];

                                                }
                                                else if (!string.IsNullOrEmpty(Convert.ToString(jResults["Term2"])))
                                                {
                                                    Term2Result = (JObject) jResults["Term2"];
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
                                                    Term2Result = (JObject) jResults["Term5"];
                                                }
                                               

                                                if (Term2Result != null)
                                                {
                                                    JArray TermSubjects = (JArray) Term2Result["Subjects"];
                                                    // Replaces, rather than merges, the subjects taken
                                                    // from any earlier array element.
                                                    TermSubjectsResult =
                                                        JsonConvert.DeserializeObject<List<TermResultSubject>>(
                                                            TermSubjects.ToString());
                                                }


                                            }

                                            // Example: subjects with maximum 50, 100, 50 are
                                            // ordered 100, 50, 50. OrderByDescending is stable, so
                                            // equal maxima keep their order from the response. The
                                            // total and percentage rows are added after sorting so
                                            // they always stay at the end.
                                            if (Term2Result != null)
                                            {
                                                SubjectsResultList = new ObservableCollection<TermResultSubject>();
                                                foreach (TermResultSubject getsingle in TermSubjectsResult)
                                                {
                                                    getsingle.subject = getsingle.subject.Replace("البحث", "");
                                                    SubjectsResultList.Add(getsingle);
                                                }
                                                //هنا للترتيب من الاعلى الى الاقل
                                                SubjectsResultList = new ObservableCollection<TermResultSubject>(
                                                    SubjectsResultList.OrderByDescending(x => x.maximum));
                                                // Because these two rows are always added, a found
                                                // term yields at least two rows even when it has no
                                                // subjects, and IsThereData then becomes true.
                                                SubjectsResultList.Add(new TermResultSubject()
                                                {
                                                    mark = Term2Result["total"].ToString(),
                                                    subject = "المجموع"
                                                });
                                                // The percentage is shown as the raw JSON value with
                                                // a percent sign appended; for example, 87.5 becomes
                                                // "87.5%".
                                                SubjectsResultList.Add(new TermResultSubject()
                                                {
                                                    mark = Term2Result["percentage"].ToString() + "%",
                                                    subject = "النسبة المئوية"
                                                });
                                                // Stores the finished list, including the total and
                                                // percentage rows, so the next LoadData shows it
                                                // without a request; Flush is awaited so the entry
                                                // is persisted before continuing.
                                                await PHHcache.InsertObject("Certificate" + MasterVM.SelectedStudnet.Student_Civil_ID,
                                                    SubjectsResultList);
                                                await PHHcache.Flush();
                                            }
                                            else
                                            {
                                                // No term in any element means there is no
                                                // certificate to show, so the list is emptied and
                                                // any stale cache entry for this student is dropped.
                                                SubjectsResultList = new ObservableCollection<TermResultSubject>();
                                                await PHHcache.RemoveObject("Certificate" + MasterVM.SelectedStudnet.Student_Civil_ID);
                                                await PHHcache.Flush();

                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Any failure during the request or parsing, including
                                        // network errors, clears both the view and the cached
                                        // entry here, unlike the refresh path.
                                        SubjectsResultList = new ObservableCollection<TermResultSubject>();
                                        await PHHcache.RemoveObject("Certificate" + MasterVM.SelectedStudnet.Student_Civil_ID);
                                        await PHHcache.Flush();
                                    }


                                }
                            }
                        }

                        // Guarantees the view never binds to a null list, whichever branch ran
                        // above.
                        if (SubjectsResultList == null)
                            SubjectsResultList = new ObservableCollection<TermResultSubject>();

                        // Counts every row, including the appended total and percentage rows.
                        if (SubjectsResultList?.Count > 0)
                            IsThereData = true;
                        else
                            IsThereData = false;
                        // Cleared only on the normal path; another LoadData can start only after
                        // this runs.
                        IsBusy = false;
                    }
                }
                
                /// <summary>
                /// Bound to the pull-to-refresh indicator state; ExecuteRefresCmd sets it true at
                /// the start and false on both its normal and exception paths.
                /// </summary>
                public bool IsRefreshing
                {
                    get { return _IsRefreshing; }
                    set
                    {
                        SetProperty(ref _IsRefreshing, value);
                    }
                }
                public DelegateCommand RefreshCmd => _RefreshCmd ?? (_RefreshCmd = new DelegateCommand(ExecuteRefresCmd));
        
                /// <summary>
                /// Unlike LoadData, this has no IsBusy guard and never reads the cache; it fetches
                /// directly when online and does nothing to the list when offline. It repeats
                /// LoadData's term selection, sorting and total rows, then stores or removes the
                /// cache entry the same way.
                /// </summary>
                async private void ExecuteRefresCmd()
                {
                    try
                    {
                        // The cache is created inside the outer try, so a failure while building
                        // it still reaches the outer catch and resets IsRefreshing.
                        IsRefreshing = true;
                        MELVILIN.InfraStructure.Cache PHHcache = new MELVILIN.InfraStructure.Cache(MasterVM.studentSetting.userInfo.UserLoginName);

                        // Offline, the method only turns off the refresh indicator and recomputes
                        // IsThereData from the rows already shown.
                        if (Utilities.DoIHaveInternet())
                        {
                            using (var http = new HttpClient())
                            {
                                try
                                {
                                    USINfo = new UserInfoData();
                                    Uri PageUrl = new Uri(Utilities.ServerAddress("https://srvc.ellatec.edu.kw/mymoe/ellatec/results/") +
                                                          MasterVM.SelectedStudnet.Student_Civil_ID);
                                    HttpResponseMessage response = await http.GetAsync(PageUrl);

                                    JObject Term2Result = null;
                                    if (response.IsSuccessStatusCode)
                                    {
                                        List<TermResultSubject> TermSubjectsResult = new List<TermResultSubject>();

                                        var content = await response.Content.ReadAsStringAsync();
                                        JArray jsonResponse = JArray.Parse(content);
                                        // Picks terms exactly as LoadData does: first non-empty of
                                        // Term1 to Term5 per element, with the last element that
                                        // has one deciding the subject list.
                                        foreach (JToken singleStd in jsonResponse)
                                        {
                                            JObject jResults = (JObject) singleStd["Results"];
                                            if (!string.IsNullOrEmpty(Convert.ToString(jResults["Term1"])))
                                            {
                                                Term2Result = (JObject) jResults["Term1"];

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
                                                Term2Result = (JObject) jResults["Term5"];
                                            }


                                            if (Term2Result != null)
                                            {
                                                JArray TermSubjects = (JArray) Term2Result["Subjects"];
                                                TermSubjectsResult =
                                                    JsonConvert.DeserializeObject<List<TermResultSubject>>(
                                                        TermSubjects.ToString());
                                            }
                                        }

                                        // Applies the same order as LoadData: strip the word, sort
                                        // by maximum descending, then append the total and
                                        // percentage rows so they stay last.
                                        if (Term2Result != null)
                                        {
                                            SubjectsResultList = new ObservableCollection<TermResultSubject>();
                                            foreach (TermResultSubject getsingle in TermSubjectsResult)
                                            {
                                                getsingle.subject = getsingle.subject.Replace("البحث", "");
                                                SubjectsResultList.Add(getsingle);
                                            }

                                            //هنا للترتيب من الاعلى الى الاقل
                                            SubjectsResultList = new ObservableCollection<TermResultSubject>(
                                                SubjectsResultList.OrderByDescending(x => x.maximum));
                                            // As in LoadData, these two rows keep the list
                                            // non-empty whenever a term was found.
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
                                            await PHHcache.InsertObject("Certificate" + MasterVM.SelectedStudnet.Student_Civil_ID,
                                                SubjectsResultList);
                                            await PHHcache.Flush();
                                        }
                                        else
                                        {
                                            // A successful response with no term removes the
                                            // cached certificate, so a later LoadData will query
                                            // the server again.
                                            SubjectsResultList = new ObservableCollection<TermResultSubject>();
                                            await PHHcache.RemoveObject("Certificate" + MasterVM.SelectedStudnet.Student_Civil_ID);
                                            await PHHcache.Flush();
                                        }
                                    }
                                }
                                catch (Exception ex) when (!(ex is HttpRequestException || ex is TaskCanceledException || ex is System.IO.IOException))
                                {
                                  
                                    // A failure other than a network error clears the view and
                                    // the cache, so the next LoadData will fetch again.
                                    SubjectsResultList = new ObservableCollection<TermResultSubject>();
                                    await PHHcache.RemoveObject("Certificate" + MasterVM.SelectedStudnet.Student_Civil_ID);
                                    await PHHcache.Flush();
                                }
                            }
                        }

                        // Reached after a non-success status or when offline too, which leave the
                        // list unchanged.
                        IsRefreshing = false;
                    }
                    catch (Exception ex)
                    {
                        // Catches the network errors passed on by the inner filter, and any
                        // failure raised inside the inner catch, ensuring the refresh indicator is
                        // always turned off.
                        IsRefreshing = false;
                    }
                    // Runs after both try paths, so IsThereData is recomputed even when the
                    // refresh failed.
                    if (SubjectsResultList==null)
                    {
                        SubjectsResultList = new ObservableCollection<TermResultSubject>();

                    }
                    // Rows from an earlier load that survived a network error still count here, so
                    // IsThereData stays true in that case.
                    if (SubjectsResultList?.Count > 0)
                        IsThereData = true;
                    else
                        IsThereData = false;
                }

    }
}
