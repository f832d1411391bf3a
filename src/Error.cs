using System;
using System.Collections;

namespace Logger
{
   /// <summary>
   /// Carries one error message, an optional exception and, when isMultiple is set, a list of
   /// nested Error or Exception items.
   /// </summary>
   public class Error
    {
        public string Message = null;
        public Exception InnerException = null;
        public ArrayList InnerError = null;
        public bool isMultiple = false; //Set this to true to indicate Error contains InnerError Collection
    }
}
