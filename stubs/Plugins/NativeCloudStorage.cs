/*
 * Stand-in for the native cloud key-value store plugin (not the plugin). Pairs are kept as
 * "key;value" lines in a file (NATIVE_CLOUD_PATH, else cloud.txt in the save folder), so two save
 * folders can share one cloud. UpdateCloud does what the plugin does on a sync: it sends every
 * stored pair as "key;value" to the GameObject named NativeCallsDelegate
 * (KeyValueChangeFromICloud).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class NativeCloudStorage
{
    static string CloudFile
    {
        get
        {
            string p = Environment.GetEnvironmentVariable("NATIVE_CLOUD_PATH");
            return string.IsNullOrEmpty(p) ? Path.Combine(Application.persistentDataPath, "cloud.txt") : p;
        }
    }

    static List<KeyValuePair<string, string>> Read()
    {
        if (!File.Exists(CloudFile)) return new List<KeyValuePair<string, string>>();
        return File.ReadAllLines(CloudFile).Where(l => l.Contains(";"))
            .Select(l => new KeyValuePair<string, string>(l.Substring(0, l.IndexOf(';')), l.Substring(l.IndexOf(';') + 1))).ToList();
    }

    static void Write(List<KeyValuePair<string, string>> pairs)
    {
        File.WriteAllLines(CloudFile, pairs.Select(p => p.Key + ";" + p.Value));
    }

    public static void SaveKeyValuePairToCloud(string key, string value)
    {
        List<KeyValuePair<string, string>> pairs = Read();
        pairs.RemoveAll(p => p.Key == key);
        pairs.Add(new KeyValuePair<string, string>(key, value));
        Write(pairs);
    }

    public static void RemoveKeyFromStorage(string key)
    {
        List<KeyValuePair<string, string>> pairs = Read();
        if (pairs.RemoveAll(p => p.Key == key) > 0) Write(pairs);
    }

    public static void UpdateCloud()
    {
        GameObject receiver = GameObject.Find("NativeCallsDelegate");
        if (receiver == null) return;
        foreach (KeyValuePair<string, string> p in Read())
            receiver.SendMessage("KeyValueChangeFromICloud", p.Key + ";" + p.Value);
    }
}
