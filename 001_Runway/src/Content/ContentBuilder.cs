using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Build.BuildEngine;
using Microsoft.Xna.Framework.Content;

namespace Runway.Content
{
    /// <summary>
    /// Builds content files in-process through MSBuild and the XNA content pipeline targets. The
    /// built .xnb files land in OutputDirectory, a temporary folder that a ContentManager reads.
    /// </summary>
    public class ContentBuilder
    {
        #region Class-level vars
        private const string PipelineTargets = "Microsoft.Xna.GameStudio.ContentPipeline.targets";

        private Engine engine;
        private Project project;
        private ContentBuilderLogger logger;
        private List<BuildItem> items;
        #endregion

        #region Constructors
        /// <summary>
        /// Creates the build engine and an empty content project that imports the pipeline targets,
        /// which lie beside the XNA framework assembly.
        /// </summary>
        public ContentBuilder()
        {
            string buildDirectory = Path.Combine(Path.GetTempPath(), "ContentBuilder", Guid.NewGuid().ToString("N"));
            OutputDirectory = Path.Combine(buildDirectory, "bin");
            Directory.CreateDirectory(OutputDirectory);

            logger = new ContentBuilderLogger();
            engine = new Engine();
            engine.RegisterLogger(logger);

            project = new Project(engine);
            project.FullFileName = Path.Combine(buildDirectory, "content.contentproj");
            project.AddNewImport(Path.Combine(Path.GetDirectoryName(new Uri(typeof(ContentManager).Assembly.CodeBase).LocalPath), PipelineTargets), null);
            // Mono's engine does not implement Project.SetProperty; global properties serve alike.
            project.GlobalProperties.SetProperty("OutputPath", OutputDirectory + Path.DirectorySeparatorChar);

            items = new List<BuildItem>();
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Gets the folder that holds the built content.
        /// </summary>
        public string OutputDirectory { get; private set; }

        /// <summary>
        /// Gets the logger that collects the errors of the last build.
        /// </summary>
        public ContentBuilderLogger Logger
        {
            get { return logger; }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Adds a file to build under the given asset name. A null importer or processor leaves the
        /// choice to the pipeline.
        /// </summary>
        public void AddContent(string filename, string name, string importer, string processor)
        {
            BuildItem item = project.AddNewItem("Compile", filename);
            item.SetMetadata("Name", name);
            if (importer != null)
                item.SetMetadata("Importer", importer);
            if (processor != null)
                item.SetMetadata("Processor", processor);
            items.Add(item);
        }

        /// <summary>
        /// Removes every file added so far.
        /// </summary>
        public void Clear()
        {
            foreach (BuildItem item in items)
                project.RemoveItem(item);
            items.Clear();
        }

        /// <summary>
        /// Builds the added files; on failure the errors are in Logger.Errors.
        /// </summary>
        public bool Build()
        {
            logger.Errors.Clear();
            return project.Build();
        }
        #endregion
    }
}
