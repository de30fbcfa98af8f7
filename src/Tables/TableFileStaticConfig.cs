/*
 * Holds a process-wide exception callback, shared through a static field.
 */
namespace Tables
{
    public class TableFileStaticConfig
    {
        public static TableFileExceptionDelegate GlobalExceptionEvent;
    }
}
