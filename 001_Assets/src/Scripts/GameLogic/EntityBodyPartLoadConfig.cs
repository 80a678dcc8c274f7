/*
 * Serialized data for loading body parts: a body config string, a list of files each tied to an
 * int part number, and a list of redirects that pair two part numbers. A default value of the
 * outer struct leaves both lists null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameLogic
{
    public struct EntityBodyPartLoadConfig
    {
        [SerializeField]
        public string bodyConfig;
        [SerializeField]
        public List<EntityBodyPartLoadConfigFile> loadConfig;
        [SerializeField]
        public List<EntityBodyPartLoadConfigRedirect> redirect;
    }

    [Serializable]
    public struct EntityBodyPartLoadConfigFile
    {
        [SerializeField]
        public string bodyFile;
        [SerializeField]
        public int bodyPart;
    }

    [Serializable]
    public struct EntityBodyPartLoadConfigRedirect
    {
        [SerializeField]
        public int bodyPart0;
        [SerializeField]
        public int bodyPart1;
    }
}
