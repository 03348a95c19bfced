/*
 * Gives each caller scope a lazily created ContextDictionary. The LocalContext getter asks
 * GetLocalContext for an existing dictionary. When it finds none, it creates one and saves it
 * through SetLocalContext, all under one shared lock. The lookup tries the current HTTP request's
 * Items first, then AppDomain data when the execution location is Composite, and otherwise a
 * thread-static field.
 */
using System;
using System.Web;

namespace Dalritor.Core.ModelServices
{
    public static class ApplicationContext
    {
        private static readonly object _syncLocalContext = new object();
        private static ExcecutionLocation _excecutionLocation = ExcecutionLocation.Service;
        private const string LOCAL_CONTEXT_NAME = "Dalritor.LocalContext";

        /// <summary>
        /// ThreadStatic gives each thread its own copy, so outside HTTP and Composite modes every
        /// thread gets a separate dictionary.
        /// </summary>
        [ThreadStatic]
        private static ContextDictionary _localContext;

        public static ContextDictionary LocalContext
        {
            get
            {
                lock (_syncLocalContext)
                {
                    var localContext = GetLocalContext();
                    if (localContext == null)
                    {
                        localContext = new ContextDictionary();
                        SetLocalContext(localContext);
                    }
                    return localContext;
                }
            }
        }

        public static ExcecutionLocation ExcecutionLocation
        {
            get { return _excecutionLocation; }
        }

        private static ContextDictionary GetLocalContext()
        {
            if (HttpContext.Current != null)
            {
                // On the first call of a request the Items entry is absent, so this returns null
                // and LocalContext creates the dictionary.
                return (ContextDictionary)HttpContext.Current.Items[LOCAL_CONTEXT_NAME];
            }

            if (ExcecutionLocation == ExcecutionLocation.Composite)
            {
                lock (_syncLocalContext)
                {
                    return (ContextDictionary)AppDomain.CurrentDomain.GetData(LOCAL_CONTEXT_NAME);
                }
            }

            return _localContext;
        }

        private static void SetLocalContext(ContextDictionary localContext)
        {
            if (HttpContext.Current != null)
            {
                HttpContext.Current.Items[LOCAL_CONTEXT_NAME] = localContext;
            }

            if (ExcecutionLocation == ExcecutionLocation.Composite)
            {
                lock (_syncLocalContext)
                {
                    AppDomain.CurrentDomain.SetData(LOCAL_CONTEXT_NAME, localContext);
                }
            }

            // The thread-static field is written in every mode, even when the HTTP or AppDomain
            // store was also set.
            _localContext = localContext;
        }
    }
}
