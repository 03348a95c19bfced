namespace Dalritor.Core
{
    public static class CompilationMode
    {
        public static bool IsDebug
        {
            get
            {
#if DEBUG
                return true;
#else
                return false;
#endif
            }
        }

        public static bool IsToir
        {
            get
            {
#if TOIR
                return true;
#else
                return false;
#endif
            }
        }

        public static bool IsKazakh
        {
            get
            {
#if KAZAKH
                return true;
#else
                return false;
#endif
            }
        }
    }
}
