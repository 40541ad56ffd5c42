/*
 * Reads input bindings from an XML file into a list of InputMapping objects. Each object pairs a
 * name with one keyboard key, one mouse button and one controller button, plus an enabled flag for
 * each device. InputManager also holds the active InputType for callers to set and read.
 * LoadInputMapping is static and keeps no state, so each call parses the file afresh and returns a
 * new list.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using System.Xml;
using System.IO;

namespace Engine.Input
{
    public class InputManager
    {
        #region Events

        public EventHandler InputRecieved;

        #endregion

        private InputType mCurrentInputType;
        public InputType CurrentInputType { get => mCurrentInputType; set => mCurrentInputType = value; }

        public void Update()
        {
            
        }

        public static List<InputMapping> LoadInputMapping(String Path)
        {
            List<InputMapping> mMappings = new List<InputMapping>();
            XmlDocument Doc = new XmlDocument();
            // Leaving the resolver null stops the loader from fetching external DTDs or entities
            // that the file may reference.
            Doc.XmlResolver = null;
            Doc.Load(Path);
            // Set only when the root element is named InputMappings; a root with no InputMapping
            // children still counts as valid and yields an empty list.
            bool ValidFile = false;
            // Only the document's top-level nodes are checked, so an InputMappings element nested
            // deeper is ignored.
            foreach (XmlNode Elem in Doc.ChildNodes)
                if (Elem.Name == "InputMappings")
                {
                    ValidFile = true;
                    foreach (XmlNode Mapping in Elem.ChildNodes)
                        if (Mapping.Name == "InputMapping")
                        {
                            InputMapping NewMapping = new InputMapping();
                            // A missing Name attribute or any missing child element below gives a
                            // null and throws NullReferenceException, so every mapping must carry
                            // all seven values.
                            NewMapping.Name = Mapping.Attributes["Name"].Value;
                            NewMapping.IsKeyboardBindingEnabled = Boolean.Parse(Mapping.SelectSingleNode("IsKeyboardBindingEnabled").InnerText);
                            NewMapping.IsMouseBindingEnabled = Boolean.Parse(Mapping.SelectSingleNode("IsMouseBindingEnabled").InnerText);
                            NewMapping.IsControllerBindingEnabled = Boolean.Parse(Mapping.SelectSingleNode("IsControllerBindingEnabled").InnerText);
                            // Enum.Parse is case-sensitive and also accepts numeric text, so
                            // "Space" and its underlying number both load, while unknown names
                            // throw ArgumentException.
                            NewMapping.KeyboardMapping = (Keys)Enum.Parse(typeof(Keys), Mapping.SelectSingleNode("KeyboardBinding").InnerText);
                            NewMapping.MouseMapping = (MouseButtons)Enum.Parse(typeof(MouseButtons), Mapping.SelectSingleNode("MouseBinding").InnerText);
                            NewMapping.ControllerMapping = (Buttons)Enum.Parse(typeof(Buttons), Mapping.SelectSingleNode("ControllerBinding").InnerText);
                            mMappings.Add(NewMapping);
                        }
                }
            if(!ValidFile)
                throw new Exception("The specified file doesn't appear to be a valid Input Mapping definition file.");
            return mMappings;
        }
    }

    public class InputMapping
    {
        public InputMapping()
        {
        }

        private String mName;
        public String Name { get => mName; set => mName = value; }

        // Bindings

        private Keys mKeyboardMapping;
        public Keys KeyboardMapping { get => mKeyboardMapping; set => mKeyboardMapping = value; }

        private Buttons mControllerMapping;
        public Buttons ControllerMapping { get => mControllerMapping; set => mControllerMapping = value; }

        private MouseButtons mMouseMapping;
        public MouseButtons MouseMapping { get => mMouseMapping; set => mMouseMapping = value; }

        // Other

        private bool mIsMouseBindingEnabled;
        public bool IsMouseBindingEnabled { get => mIsMouseBindingEnabled; set => mIsMouseBindingEnabled = value; }

        private bool mIsKeyboardBindingEnabled;
        public bool IsKeyboardBindingEnabled { get => mIsKeyboardBindingEnabled; set => mIsKeyboardBindingEnabled = value; }

        private bool mIsControllerBindingEnabled;
        public bool IsControllerBindingEnabled { get => mIsControllerBindingEnabled; set => mIsControllerBindingEnabled = value; }
    }
}
