/*
 * Makes a copy of an object by reflection. The copy is created through its parameterless
 * constructor, and each instance field of the runtime type is filled from the source. Value types,
 * enums and null values are copied directly. A field whose type has a Clone method is cloned
 * through it. Dictionary, HashSet and List fields are rebuilt element by element, and any other
 * reference field type throws.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Cloner
{
    public static T Clone<T>(T source)
    {
        Type type = source.GetType();
        object target = Activator.CreateInstance(type);
        var fields = source.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        foreach (var fieldInfo in fields)
        {
            Type fieldType = fieldInfo.FieldType; 
            object fieldValue = fieldInfo.GetValue(source);
            if (!fieldType.IsClass && !fieldType.IsInterface || fieldType.IsEnum || fieldValue == null)
            {
                fieldInfo.SetValue(target, fieldValue); // Просто значение
            }
            else
            {
                // The flag mask keeps instance lookups, public or not, including inherited ones. A
                // string field lands here, and its Clone returns the same instance.
                MethodInfo cloneMethod = fieldType.GetMethod("Clone", ~BindingFlags.Static & ~BindingFlags.DeclaredOnly);
                if (cloneMethod != null)
                {
                    object cloneValue;
                    try
                    {
                        cloneValue = cloneMethod.Invoke(fieldValue, null);
                    }
                    catch (Exception exception)
                    {
                        // Wraps the failure with the source's runtime type name and the field's
                        // type name so the failing field can be found.
                        throw new Exception(string.Format("Error while cloning type {0}::{1} ({2})", source.GetType().Name, fieldType.Name, exception)); 
                    }
                    fieldInfo.SetValue(target, cloneValue);
                }
                else if (fieldType.Name == "Dictionary`2")
                {
                    object fieldKeys = fieldType.GetMethod("get_Keys").Invoke(fieldValue, null);
                    Type fieldKeysType = fieldKeys.GetType();
                    object enumerator = fieldKeysType.GetMethod("GetEnumerator").Invoke(fieldKeys, null);
                    Type enumeratorType = enumerator.GetType();

                    object dict = Activator.CreateInstance(fieldType);
                    while ((bool)enumeratorType.GetMethod("MoveNext").Invoke(enumerator, null))
                    {
                        object key = enumeratorType.GetMethod("get_Current").Invoke(enumerator, null);
                        // Keys are reused as they are. Each value is replaced by its public Clone
                        // result when it has one.
                        object value = fieldType.GetMethod("get_Item").Invoke(fieldValue, new object[] { key });
                        if (value != null)
                        {
                            MethodInfo cloneValueMethod = value.GetType().GetMethod("Clone");
                            if (cloneValueMethod != null)
                            {
                                try
                                {
                                    value = cloneValueMethod.Invoke(value, null);
                                }
                                catch (Exception exception)
                                {
                                    throw new Exception(string.Format("Error while cloning type {0}::{1} ({2})", source.GetType().Name, fieldType.Name, exception)); 
                                }
                            }
                        }
                        fieldType.GetMethod("Add").Invoke(dict, new object[] { key, value });
                    }
                    fieldInfo.SetValue(target, dict);
                }
                else if (fieldType.Name == "HashSet`1")
                {
                    object fieldEnumerator = fieldType.GetMethod("GetEnumerator").Invoke(fieldValue, null);
                    Type enumeratorType = fieldEnumerator.GetType();

                    object newHashSet = Activator.CreateInstance(fieldType);
                    while ((bool)enumeratorType.GetMethod("MoveNext").Invoke(fieldEnumerator, null))
                    {
                        object item = enumeratorType.GetMethod("get_Current").Invoke(fieldEnumerator, null);

                        fieldType.GetMethod("Add").Invoke(newHashSet, new object[] {item});
                    }
                    fieldInfo.SetValue(target, newHashSet);
                }
                else if (fieldType.Name == "List`1")
                {
                    int count = (int) fieldType.GetMethod("get_Count").Invoke(fieldValue, null);

                    object newList = Activator.CreateInstance(fieldType);
                    // Rebuilt in the same order. Each non-null item is replaced by its public
                    // Clone result when it has one.
                    for (int i = 0; i < count; i++)
                    {
                        object item = fieldType.GetMethod("get_Item").Invoke(fieldValue, new object[] { i });
                        if (item != null)
                        {
                            MethodInfo cloneValueMethod = item.GetType().GetMethod("Clone");
                            if (cloneValueMethod != null)
                            {
                                try
                                {
                                    item = cloneValueMethod.Invoke(item, null);
                                }
                                catch (Exception exception)
                                {
                                    throw new Exception(string.Format("Error while cloning type {0}::{1} ({2})", source.GetType().Name, fieldType.Name, exception));
                                }
                            }
                        }
                        fieldType.GetMethod("Add").Invoke(newList, new object[] {item});
                    }
                    fieldInfo.SetValue(target, newList);
                }
                else
                {
                    // This message uses the name of T, which can differ from the runtime type
                    // named in the other errors.
                    throw new Exception(string.Format("Cannot clone {0}::{1}::{2}", typeof(T).Name, fieldInfo.Name, fieldType.Name));
                }
            }
        }

        return (T) target;
    }
}
