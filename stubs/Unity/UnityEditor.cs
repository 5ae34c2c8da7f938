// Stand-in for Unity's asset loader: reads an asset by its full path from the program's folder.
// A prefab is plain JSON, one property a GameObject by name, the first being the root: either
// the path of a nested prefab, or an object of "active" and components by type name whose fields
// are filled by name. A reference names a GameObject of the same file and stands for its first
// component, or for the GameObject itself where the field is a GameObject or it has none.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityEditor
{
    public static class AssetDatabase
    {
        public static T LoadAssetAtPath<T>(string assetPath) where T : Object
        {
            string text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, assetPath));
            if (typeof(T) == typeof(TextAsset))
                return new TextAsset { text = text } as T;

            var objects = new Dictionary<string, GameObject>();
            var fields = new List<(Component, JObject)>();
            JObject prefab = JObject.Parse(text);
            foreach (JProperty prop in prefab.Properties())
            {
                GameObject obj = objects[prop.Name] = prop.Value.Type == JTokenType.String ? LoadAssetAtPath<GameObject>((string)prop.Value) : new GameObject();
                foreach (JProperty component in (prop.Value as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
                {
                    if (component.Name == "active")
                        obj.SetActive((bool)component.Value);
                    else
                        fields.Add((obj.AddComponent(typeof(Object).Assembly.GetTypes().First(t => t.Name == component.Name)), (JObject)component.Value));
                }
            }

            Object Ref(JToken name, Type type)
            {
                GameObject obj = objects[(string)name];
                return type == typeof(GameObject) ? obj : (Object)obj.components.FirstOrDefault() ?? obj;
            }

            foreach (var (component, values) in fields)
            {
                foreach (JProperty value in values.Properties())
                {
                    var field = component.GetType().GetField(value.Name);
                    field.SetValue(component, field.FieldType == typeof(Object[]) ? value.Value.Select(name => Ref(name, typeof(Object))).ToArray()
                        : typeof(Object).IsAssignableFrom(field.FieldType) ? Ref(value.Value, field.FieldType) : value.Value.ToObject(field.FieldType));
                }
            }

            GameObject root = objects[prefab.Properties().First().Name];
            root.assetPath = assetPath;
            return root as T;
        }
    }
}
