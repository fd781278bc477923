/*
 * Reads saved tutorial progress through IDataService under the "tutorial" key. GetJson checks Has
 * before calling GetObject, so an unsaved key gives null, and GetObject is called only for a key
 * that exists.
 */
using System;
using Acme.Cloud.DataService.Interfaces;

namespace Quests
{
    public class TutorialManager
    {
        private const string SAVE_KEY = "tutorial";

        private readonly IDataService _dataService;

        public TutorialManager(IDataService dataService)
        {
            _dataService = dataService;
        }

        /// <summary>
        /// Null while no tutorial progress is saved.
        /// </summary>
        public TutorialJson GetJson()
        {
            return _dataService.Has(SAVE_KEY) ? _dataService.GetObject<TutorialJson>(SAVE_KEY) : null;
        }
    }

    [Serializable]
    public class TutorialJson
    {
        public bool IsTutorialDone;
    }
}
