// Stand-in for Windows.Storage.ApplicationData: the app's local settings, kept in a dictionary.
using System.Collections.Generic;

namespace Windows.Storage
{
    public sealed class ApplicationData
    {
        public static ApplicationData Current { get; } = new ApplicationData();

        public ApplicationDataContainer LocalSettings { get; } = new ApplicationDataContainer();
    }

    public sealed class ApplicationDataContainer
    {
        /// <summary>
        /// Values live only in memory, so they are lost when the process ends, unlike Windows,
        /// which keeps local settings between runs.
        /// </summary>
        public IDictionary<string, object> Values { get; } = new Dictionary<string, object>();
    }
}
