/*
 * Finds configs by type: GetConfig returns the first held config that is a T, subclasses included,
 * or null when none is.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CalsaLio.Config
{
    /// <summary>
    /// Serves the configs it holds by their type.
    /// </summary>
    public class ConfigService : IConfigService
    {
        private readonly List<ScriptableObject> configs;

        public ConfigService(params ScriptableObject[] configs)
        {
            this.configs = new List<ScriptableObject>(configs);
        }

        public T GetConfig<T>() where T : class
        {
            return configs.Find(x => x is T) as T;
        }
    }
}
