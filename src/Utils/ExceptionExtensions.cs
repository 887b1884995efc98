using System;

namespace GarleVan.Utils
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// The innermost exception, following InnerException down; null for null.
        /// </summary>
        public static Exception GetInner(this Exception exception)
        {
            while (exception?.InnerException != null)
            {
                exception = exception.InnerException;
            }
            return exception;
        }
    }
}
