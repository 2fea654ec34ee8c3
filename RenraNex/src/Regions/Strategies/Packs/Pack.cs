using STUDIO.Core.DataStructures.Attributes;
using STUDIO.Core.Serialization.Discriminated;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Regions.Pipeline;
using System;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Packs
{
    [JsonConverter(typeof(DiscriminatedConverter<Pack>))]
    public abstract class Pack : IPack, IScalable
    {
        /// <summary>
        /// Name that shows up in the modifiers window
        /// </summary>
        public virtual string Name { get; set; } = "Pack";

        /// <summary>
        /// The distance between the faces of the two sides. 
        /// </summary>
        public virtual double Height { get; set; }

        /// <summary>
        /// Flag if this pack should mark the face as inhibited
        /// </summary>
        public virtual bool InhibitFace { get; set; } = true;

        protected Pack()
        {
        }

        public virtual void Execute(PackFace packFace, IRegionBuilder rb)
        {
            // An inhibited face is left alone by later steps; set InhibitFace false to let others
            // still fill it.
            if (InhibitFace)
            {
                rb.InhibitComponent(packFace.Face);
            }

            // Tags the face with the pack name so it can be identified later, even when
            // InhibitFace is false.
            packFace.Face.Attributes.Add(new ObjectAttribute("Pack", Name));
        }

        protected void AddMemberTypeToActiveProject(Guid id)
        {
            // An empty id means no member type, so nothing needs loading.
            if (id == Guid.Empty)
            {
                return;
            }
            var project = RenraNexProject.ActiveProject;
            if (!project.MemberTypes.Contains(id))
            {
                // Copies a type from the shared library into the project so a recipe can use types
                // the project does not yet hold.
                if (!(TypeLibrary.Instance.MemberTypes.Get(id) is IMemberType memberType))
                {
                    throw new Exception("Could not load member type contained in recipe");
                }

                project.AddAsset(memberType);
            }
        }

        /// <summary>
        /// Scale this asset with the constant factor.
        /// </summary>
        /// <param name="factor">The scaling factor</param>
        public virtual void Scale(double factor)
        {
            // Subclasses that hold other lengths must call this and then scale their own values.
            this.Height *= factor;
        }
    }
}
