using UnityEngine;

namespace Welrinor
{
    public static class Communicator
    {
        /// <summary>This app's package id.</summary>
        public static readonly string PACKAGE = Application.identifier;
    }
}
