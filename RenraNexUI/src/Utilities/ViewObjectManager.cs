/*
 * Keeps a two-level map of what is shown in the view: structure id to a map of member id to that
 * member's object string. BaseViewModel reads it to tell which structures are already shown and
 * rewrites it after adding, removing or replacing them.
 */
using Eto.Forms;
using RenraNex.Constants;
using RenraNex.Logging;
using RenraNex.Projects;
using RenraNex.Structures;
using STUDIO.Core.DataStructures;
using System;
using System.Collections.Generic;

namespace RenraNexUI.Utilities
{
    public class ViewObjectManager
    {
        public Dictionary<Guid, Dictionary<Guid, string>> ViewObjects;

        public ViewObjectManager()
        {
            ViewObjects = new Dictionary<Guid, Dictionary<Guid, string>>();
        }

        public void AddStructures(Dictionary<Guid, Dictionary<Guid, string>> memberObjects)
        {
            foreach(var structureKVP in memberObjects)
            {
                // Replaces the whole member map for a structure id, so its earlier entries not in
                // the incoming map are dropped.
                ViewObjects[structureKVP.Key] = structureKVP.Value;
            }
        }

        public void RemoveStructures(List<Guid> structureIds)
        {
            foreach (var structureId in structureIds)
            {
                ViewObjects.Remove(structureId);
            }
        }

        /// <summary>
        /// Adds an object to ViewObjects
        /// </summary>
        /// <param name="structureId"></param>
        /// <param name="memberId"></param>
        /// <param name="objectData"></param>
        public void AddObject(Guid structureId, Guid memberId, string objectData)
        {
            if(ViewObjects.ContainsKey(structureId) == false)
            {
                ViewObjects.Add(structureId, new Dictionary<Guid, string>());
            }
            // An existing member entry is kept; a second AddObject with the same ids leaves the
            // first string in place.
            if (ViewObjects[structureId].ContainsKey(memberId) == false)
            {
                ViewObjects[structureId].Add(memberId, objectData);
            }
        }

        public void Clear()
        {
            // A new dictionary is assigned, so a reference to the old one taken earlier still
            // holds the old entries.
            ViewObjects = new Dictionary<Guid, Dictionary<Guid, string>>();
        }
    }
}
