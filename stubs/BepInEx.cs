// Stand-in for BepInEx, the plug-in loader: the plug-in attribute, the plug-in base class and its log source.
using System;
using System.Reflection;
using BepInEx.Logging;
using UnityEngine;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public string Name { get; }

        public BepInPlugin(string GUID, string Name, string Version)
        {
            this.Name = Name;
        }
    }

    public class BaseUnityPlugin : MonoBehaviour
    {
        /// <summary>The log source named after the plug-in's BepInPlugin attribute.</summary>
        protected ManualLogSource Logger { get; }

        protected BaseUnityPlugin()
        {
            Logger = new ManualLogSource(GetType().GetCustomAttribute<BepInPlugin>().Name);
        }
    }
}

namespace BepInEx.Logging
{
    public enum LogLevel
    {
        Info,
        Debug
    }

    public class ManualLogSource
    {
        public string SourceName { get; }

        public ManualLogSource(string sourceName)
        {
            SourceName = sourceName;
        }

        /// <summary>Writes the level, the source and the message to standard output.</summary>
        public void Log(LogLevel level, object data)
        {
            Console.WriteLine($"[{level}:{SourceName}] {data}");
        }
    }
}
