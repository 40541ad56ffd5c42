using System;
using System.IO;
using Engine.Input;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace ModelViewer.Tests
{
    public class InputMappingTests
    {
        static string TempFile(string xml)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, xml);
            return path;
        }

        [Fact]
        public void LoadsEachMappingInFileOrder()
        {
            var mappings = InputManager.LoadInputMapping(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "TwoMappings.xml"));

            Assert.Equal(2, mappings.Count);
            Assert.Equal("Jump", mappings[0].Name);
            Assert.Equal(Keys.Space, mappings[0].KeyboardMapping);
            Assert.Equal(Engine.Input.MouseButtons.RightButton, mappings[0].MouseMapping);
            Assert.Equal(Buttons.A, mappings[0].ControllerMapping);
            Assert.True(mappings[0].IsKeyboardBindingEnabled);
            Assert.False(mappings[0].IsMouseBindingEnabled);
            Assert.True(mappings[0].IsControllerBindingEnabled);
            Assert.Equal("Fire", mappings[1].Name);
            Assert.Equal(Keys.LeftControl, mappings[1].KeyboardMapping);
            Assert.Equal(Buttons.RightTrigger, mappings[1].ControllerMapping);
            Assert.False(mappings[1].IsKeyboardBindingEnabled);
        }

        [Fact]
        public void RefusesAFileWithAnotherRoot()
        {
            var e = Assert.Throws<Exception>(() => InputManager.LoadInputMapping(TempFile("<Mappings><InputMapping Name=\"Jump\" /></Mappings>")));
            Assert.Equal("The specified file doesn't appear to be a valid Input Mapping definition file.", e.Message);
        }

        [Fact]
        public void ABadKeyNameAbortsTheLoad()
        {
            string xml = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "TwoMappings.xml"))
                .Replace("<KeyboardBinding>Space</KeyboardBinding>", "<KeyboardBinding>Spacebar</KeyboardBinding>");
            Assert.Throws<ArgumentException>(() => InputManager.LoadInputMapping(TempFile(xml)));
        }
    }
}
