/*
 * Holds, per structure Guid, a map from member Guid to a view-object string, with merge, lookup,
 * bulk add and remove, and JSON round-trips. JSON goes through the attached converter, so ToJson
 * and FromJson use an object keyed by structure Guid strings. Inner maps passed to Append or
 * AddStructures are stored by reference, not copied.
 */
using System;
using System.Collections.Generic;
using RenraNex.UI.Serialization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenraNex.UI.Utilities
{
    [Serializable]
    [JsonConverter(typeof(ViewObjectManagerJsonConverter))]
    public class ViewObjectManager
    {
        /// <summary>
        /// View Objects are a Mapping of 
        /// StructureId: {MemberId, EtoObject String}.
        /// </summary>
        public Dictionary<Guid, Dictionary<Guid, string>> ViewObjects;

        public ViewObjectManager()
        {
            ViewObjects = new Dictionary<Guid, Dictionary<Guid, string>>();
        }

        public static ViewObjectManager FromJson(string json)
        {
            return System.Text.Json.JsonSerializer.
                        Deserialize<ViewObjectManager>(json);
        }

        /// <summary>
        /// Merges another manager in but keeps existing entries. A structure already present is not
        /// merged member by member, and incoming maps are shared rather than copied.
        /// </summary>
        public void Append(ViewObjectManager viewObjectManager)
        {
            foreach (var pair in viewObjectManager.ViewObjects)
            {
                if (!ViewObjects.ContainsKey(pair.Key))
                {
                    ViewObjects.Add(pair.Key, pair.Value);
                }
            }
        }

        public bool TryGetValue(
           Guid structureId,
           out Dictionary<Guid, string> structureMap)
        {
            return ViewObjects.TryGetValue(structureId, out structureMap);
        }

        public bool TryGetValue(
            Guid structureId,
            Guid memberId,
            out string objectString)
        {
            if (!ViewObjects.TryGetValue(
                    structureId,
                    out Dictionary<Guid, string> memberObjects))
            {
                // Yields an empty string when the structure is unknown. A missing member instead
                // leaves the out value as the dictionary default, null.
                objectString = string.Empty;
                return false;
            }

            return memberObjects.TryGetValue(memberId, out objectString);
        }


        //these functions deal with the viewObject Library
        public void AddStructures(
            Dictionary<Guid, Dictionary<Guid, string>> memberObjects)
        {
            foreach (var pair in memberObjects)
            {
                // Indexer assignment overwrites an existing structure's whole map, unlike Append
                // and AddObject, which keep existing entries.
                this.ViewObjects[pair.Key] = pair.Value;
            }
        }

        public void RemoveStructures(List<Guid> structureIds)
        {
            foreach (Guid structureId in structureIds)
            {
                this.ViewObjects.Remove(structureId);
            }
        }

        public void AddObject(Guid structureId, Guid memberId, string objectData)
        {
            //if the id doesn't already exist add it
            if (!ViewObjects.ContainsKey(structureId))
            {
                ViewObjects.Add(structureId,
                            new Dictionary<Guid, string>());
            }

            //if the member has not been added to the viewObjects, add it
            if (!ViewObjects[structureId].ContainsKey(memberId))
            {
                // An existing member keeps its first string, and later data for the same pair of
                // ids is ignored.
                ViewObjects[structureId].Add(memberId, objectData);
            }
        }

        public void Clear()
        {
            // Assigns a new dictionary instead of clearing the old one, so references to the
            // previous dictionary held elsewhere keep their contents.
            this.ViewObjects = new Dictionary<Guid, Dictionary<Guid, string>>();
        }

        public string ToJson()
        {
            return JsonSerializer.Serialize(this);
        }
    }
}
