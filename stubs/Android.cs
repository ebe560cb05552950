// Stand-in for the Android activity that hosts the game, its ad SDKs and its billing: every call is
// logged; the activity answers getChannelID with "1" (ChannelIndex.Default), everything else with
// the default, so no purchase is ever paid.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public T GetStatic<T>(string fieldName)
        {
            Debug.Log("Android " + fieldName);
            return fieldName == "currentActivity" ? (T)(object)new AndroidJavaObject() : default(T);
        }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("Android " + methodName + "(" + string.Join(", ", args) + ")");
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return methodName == "getChannelID" ? (T)(object)"1" : default(T);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }
    }
}
