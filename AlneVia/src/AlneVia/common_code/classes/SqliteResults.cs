/*
 * Pairs an error code with a message and stamps CreationDate with the current time when
 * constructed.
 */
using System;

namespace AlneVia.common_code.classes
{
    class SqliteResults
    {
        public int ErrorCode { get; set; }
        public string Message { get; set; }
        public DateTime CreationDate { get; set; }


        public SqliteResults(int errorcode, string message)
        {
            ErrorCode = errorcode;
            Message = message;
            CreationDate = DateTime.Now;
        }
    }
}
