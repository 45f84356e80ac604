// Stand-in for the vendor's plug-in SDK, written from the plug-in's callers.
using System;
using System.IO;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Xml.Serialization;
using LazyCache;
using Resto.Front.Api;
using Serilog;

namespace Plugin.Sdk.Services
{
    // A settings object of type T kept as XML in the host's configs folder: the installation file
    // (ConfigFileName) wins over the shipped base file (BaseConfigFileName), which wins over the
    // defaults; the value read is cached, and Save writes the installation file.
    public abstract class BaseConfigurationService<T> where T : class
    {
        private readonly IPluginIntegrationService _integrationService;
        private readonly IAppCache _appCache;
        private readonly ILogger _logger;
        private readonly Subject<T> _changed = new Subject<T>();

        protected BaseConfigurationService(IPluginIntegrationService integrationService, IAppCache appCache, ILogger logger)
        {
            _integrationService = integrationService;
            _appCache = appCache;
            _logger = logger;
        }

        protected abstract T GetDefaultConfig();
        protected abstract string BaseConfigFileName { get; }
        protected abstract string ConfigFileName { get; }

        public IObservable<T> Changed => _changed.AsObservable();

        public T Get() => _appCache.GetOrAdd(CacheKey, Read);

        // LazyCache's parameterless CachingService shares one cache per process, so the key names
        // the folder too: containers over different folders (tests) don't see each other's values.
        private string CacheKey => "Plugin.Sdk.Config:" + typeof(T).FullName + ":" + _integrationService.GetConfigsDirectoryPath();

        public void Save(T config)
        {
            var path = Path.Combine(_integrationService.GetConfigsDirectoryPath(), ConfigFileName);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var stream = File.Create(path))
                new XmlSerializer(typeof(T)).Serialize(stream, config);
            _appCache.Add(CacheKey, config);
            _changed.OnNext(config);
        }

        private T Read()
        {
            var directory = _integrationService.GetConfigsDirectoryPath();
            foreach (var name in new[] { ConfigFileName, BaseConfigFileName })
            {
                var path = Path.Combine(directory, name);
                if (!File.Exists(path)) continue;
                try
                {
                    using (var stream = File.OpenRead(path))
                        return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
                }
                catch (Exception e)
                {
                    _logger?.Error(e, "Cannot read configuration {Path}", path);
                }
            }
            return GetDefaultConfig();
        }
    }
}
