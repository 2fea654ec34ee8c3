/*
 * Builds a fixed catalogue of framing recipes for walls, WOLF wall and framing sets, and trusses.
 * Each one is a static property that constructs a new Recipe from a list of region strategies
 * every time it is read. Most visible recipes pair with a hidden child recipe. The child holds
 * only a fill strategy, and the parent wraps it in an Asset<Recipe> for JambsAndHeaders, then adds
 * border, naming and, for walls, a service series. One recipe nests a further level by handing a
 * whole parent wall to Panelization. Every recipe carries a hard-coded Guid, name, colour and the
 * same fractional-inch length units, so those values repeat across reads while the objects are
 * new.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Units;
using STUDIO.Core.Infastructure;
using STUDIO.Core.UnitsAware;
using RenraNex.Members;
using RenraNex.Regions;
using RenraNex.Regions.BoundaryStrategies;
using RenraNex.Regions.DivideStrategies;
using RenraNex.Regions.FillStrategies;
using RenraNex.Regions.FillStrategies.Header;
using RenraNex.Regions.FillStrategies.Truss.TrussBayPattern;
using RenraNex.Regions.FillStrategies.Truss.TrussBayStrategies;
using RenraNex.Regions.ModificationStrategies;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace RenraNex.Projects.Types
{
    /// <summary>
    /// Static holder with no fields: every getter allocates new strategy objects and a new Recipe,
    /// so two reads of one property give separate instances that share only values such as Id, Name
    /// and Color.
    /// </summary>
    public static class Recipes
    {
        #region Walls

        #region 16" oc
        /// <summary>
        /// Hidden child for the 16-spacing wall: its only strategy is the fill, and Wall_16oc
        /// reaches it through JambsAndHeaders rather than listing it directly.
        /// </summary>
        public static Recipe Wall_16oc_Child
        {
            // Runs on every read, so each access constructs a new WallFill, list and Recipe.
            get
            {
                // The one-argument WallFill passes no member type, while the BRIRIVIK and WOLF
                // children below add a member type Id as a second argument; the 16 matches the 16"
                // in the recipe name.
                var fill = new WallFill(16);
                var regionStrategies = new List<IRegionStrategy>()
                {
                    fill
                };
                // The initializer sets Name, LengthUnits, Id, Color and IsVisible after the
                // constructor receives the strategy list. The Id string is parsed on each read, so
                // a malformed string would throw FormatException from this getter at access time.
                return new Recipe(regionStrategies)
                {
                    Name = "Wall 16\" oc child",
                    LengthUnits = LengthUnits.US_Imperial_Fractional_Inch_8,
                    Id = Guid.Parse("316b649e-5aec-43a2-bfca-9c9d4a9130a3"),
                    Color = ColorTranslator.FromHtml("#47402E"),
                    IsVisible = false
                };
            }
        }

        /// <summary>
        /// Visible 16-spacing wall combining the hidden child fill with border, naming and a
        /// service-operation series.
        /// </summary>
        public static Recipe Wall_16oc
        {
            // Reading this property also reads Wall_16oc_Child, so each access builds a fresh
            // child as well as a fresh parent.
            get
            {
                // The child recipe is wrapped in Asset<Recipe> and given to JambsAndHeaders; that
                // is the only route by which the fill reaches this wall, as the child is not in
                // this recipe's own strategy list.
                var jambs = new JambsAndHeaders(new Asset<Recipe>(Wall_16oc_Child));
                // Built with no member type, in contrast to the truss parents further down, which
                // pass one explicitly.
                var boundary = new SimpleBorder();
                var naming = new StandardNaming();
                // This block ("Service", direction (1, 0), 48, AlignLeft false, FirstOffset 24,
                // MinLastClearance 12) is repeated unchanged in every wall parent except the WOLF
                // F recipes, so a change meant for all walls has to be made in each copy.
                var services = new ParallelOperationSeries("Service", new Vector2d(1, 0), 48d)
                {
                    AlignLeft = false, FirstOffset = 24, MinLastClearance = 12
                };
                // Strategies are listed as jambs, boundary, naming, services; every wall parent
                // uses this order, and WP_3 to WP_6 add a member series in front of it.
                var recipe = new Recipe(new List<IRegionStrategy>()
                {
                    jambs,
                    boundary,
                    naming,
                    services
                });
                // Set after construction instead of in an initializer; nothing reads the recipe
                // before it is returned, so the result is the same.
                recipe.Name = "Wall 16\" oc";
                recipe.LengthUnits = LengthUnits.US_Imperial_Fractional_Inch_8;
                // A different Id from the child's, even though both are built on the same read, so
                // parent and child can be told apart.
                recipe.Id = Guid.Parse("2a88eecf-718d-4362-87a4-e49761dfd3d3");
                // Same colour string as Wall_16oc_Child, so this parent and its hidden child share
                // a colour.
                recipe.Color = ColorTranslator.FromHtml("#47402E");
                return recipe;
            }
        }

        #endregion

        #region 24" oc
        /// <summary>
        /// Hidden 24-spacing counterpart of Wall_16oc_Child; only the fill's spacing argument,
        /// name, Id and colour differ.
        /// </summary>
        public static Recipe Wall_24oc_Child
        {
            get
            {
                // Again the one-argument WallFill, with 24 matching the 24" in the name.
                var fill = new WallFill(24);
                var regionStrategies = new List<IRegionStrategy>()
                {
                    fill
                };
                // IsVisible false, as on every *_Child property in this class; the parents leave
                // IsVisible unset.
                return new Recipe(regionStrategies)
                {
                    Name = "Wall 24\" oc child",
                    LengthUnits = LengthUnits.US_Imperial_Fractional_Inch_8,
                    Id = Guid.Parse("48a3fd5d-e3d3-4190-ab62-efbe124b06d4"),
                    Color = ColorTranslator.FromHtml("#B98307"),
                    IsVisible = false
                };
            }
        }

        /// <summary>
        /// Same composition as Wall_16oc, with Wall_24oc_Child as the fill source; only the child,
        /// name, Id and colour change.
        /// </summary>
        public static Recipe Wall_24oc
        {
            get
            {
                // Points at the 24-spacing child; pointing it at Wall_16oc_Child would give this
                // recipe 16 spacing under a 24" name.
                var jambs = new JambsAndHeaders(new Asset<Recipe>(Wall_24oc_Child));
                var boundary = new SimpleBorder();
                var naming = new StandardNaming();
                var services = new ParallelOperationSeries("Service", new Vector2d(1, 0), 48d)
                {
                    AlignLeft = false,
                    FirstOffset = 24,
                    MinLastClearance = 12
                };
                var recipe = new Recipe(new List<IRegionStrategy>()
                {
                    jambs,
                    boundary,
                    naming,
                    services
                });
                recipe.Name = "Wall 24\" oc";
                recipe.LengthUnits = LengthUnits.US_Imperial_Fractional_Inch_8;
                recipe.Id = Guid.Parse("e9516b61-ff96-4574-81ac-af9894d97a88");
                // Set on its own rather than copied from the child, whose colour string is
                // "#B98307", so parent and child differ here.
                recipe.Color = ColorTranslator.FromHtml("#A98307");
                return recipe;
            }
        }

        #endregion

        #region
        /// <summary>
        /// Hidden 16 inch fill that uses the BRIRIVIK_400S200_54 member type instead of the fill's
        /// default member type.
        /// </summary>
        public static Recipe Wall_400_16oc_Child
        {
            // Each read builds a new fill tied to a member type by its Id.
            get
            {
                // The same BRIRIVIK_400S200_54 Id is passed as the first member type to
                // SimilarityToLoadDirection in every parent built on this child.
                var fill = new WallFill(16, MemberTypes.BRIRIVIK_400S200_54.Id);
                var regionStrategies = new List<IRegionStrategy>()
                {
                    fill
                };
                // Hidden like the other children; its colour is shared with Wall_400_16oc.
                return new Recipe(regionStrategies)
                {
                    Name = "Wall 400 16\" oc child",
                    LengthUnits = LengthUnits.US_Imperial_Fractional_Inch_8,
                    Id = Guid.Parse("3c1f208f-beff-44f9-8571-89ba7c663516"),
                    Color = ColorTranslator.FromHtml("#FFAEBC"),
                    IsVisible = false
                };
            }
        }

        /// <summary>
        /// Visible 400-series 16-spacing wall: the same strategy list as Wall_16oc, except that
        /// SimilarityToLoadDirection replaces SimpleBorder as the border.
        /// </summary>
        public static Recipe Wall_400_16oc
        {
            get
            {
                // No HeaderStrategy is set on these jambs, unlike the box and truss header
                // variants below, which reuse the same child.
                var jambs = new JambsAndHeaders(new Asset<Recipe>(Wall_400_16oc_Child));

                // Takes 0.5 and two member type Ids, the S type first and the T type second. Every
                // SimilarityToLoadDirection in this class passes 0.5, and all four 400-series
                // walls pass this exact pair.
                var boundary = new SimilarityToLoadDirection(0.5, MemberTypes.BRIRIVIK_400S200_54.Id, MemberTypes.BRIRIVIK_400T250_43.Id);

                var naming = new StandardNaming();
                var services = new ParallelOperationSeries("Service", new Vector2d(1, 0), 48d)
                {
                    AlignLeft = false,
                    FirstOffset = 24,
                    MinLastClearance = 12
                };
                // Same strategy order as the other wall parents; the border is the only strategy
                // that changes from Wall_16oc.
                var recipe = new Recipe(new List<IRegionStrategy>()
                {
                    jambs,
                    boundary,
                    naming,
                    services
                });
                recipe.Name = "Wall 400 16\" oc";
                recipe.LengthUnits = LengthUnits.US_Imperial_Fractional_Inch_8;
                recipe.Id = Guid.Parse("0aea68b1-20a9-45ea-8ffd-e98a2d4a0f2f");
                // Matches Wall_400_16oc_Child's colour string.
                recipe.Color = ColorTranslator.FromHtml("#FFAEBC");
                return recipe;
            }
        }

        /// <summary>
        /// Differs from Wall_400_16oc only in the header strategy given to JambsAndHeaders, and in
        /// its name, Id and colour.
        /// </summary>
        public static Recipe Wall_400_16oc_BoxHeader
        {
            get
            {
                // BoxHeader receives the MemberTypes entries themselves, not their Id values; it
                // is the only strategy here built that way. It uses the same S/T pair as the
                // border below.
                var headerStrategy = new BoxHeader(MemberTypes.BRIRIVIK_400S200_54, MemberTypes.BRIRIVIK_400T250_43);
                // HeaderStrategy is set in the object initializer, so JambsAndHeaders holds it
                // before it goes into the recipe's list.
                var jambs = new JambsAndHeaders(new Asset<Recipe>(Wall_400_16oc_Child))
                {
                    HeaderStrategy = headerStrategy
                };

                // Identical to the border of Wall_400_16oc; the two recipes differ only in the
                // header.
                var boundary = new SimilarityToLoadDirection(0.5, MemberTypes.BRIRIVIK_400S200_54.Id, MemberTypes.BRIRIVIK_400T250_43.Id);

                var naming = new StandardNaming();
                var services = new ParallelOperationSeries("Service", new Vector2d(1, 0), 48d)
                {
                    AlignLeft = false,
                    FirstOffset = 24,
                    MinLastClearance = 12
                };
                var recipe = new Recipe(new List<IRegionStrategy>()
                {
                    jambs,
                    boundary,
                    naming,
                    services
                });
                // The " | Box Header" suffix separates this name from the plain 400 16" wall,
                // which shares its child, border, naming and services.
                recipe.Name = "Wall 400 16\" oc | Box Header";
                recipe.LengthUnits = LengthUnits.US_Imperial_Fractional_Inch_8;
                recipe.Id = Guid.Parse("a2f260fb-6329-474b-801a-1c2732aa5c70");
                // A colour of its own, distinct from the child's "#FFAEBC".
                recipe.Color = ColorTranslator.FromHtml("#FFA384");
                return recipe;
            }
        }

        /// <summary>
        /// Third 400-series 16-spacing variant, with a truss header in place of the box header.
        /// </summary>
        public static Recipe Wall_400_16oc_TrussHeader
        {
            get
            {
                // The header wraps its own TrussFill: spacing argument 16, an Alternate of
                // UpRight(3) then DownRight(3) with third argument 3, and member 400S200_54;
                // TrussHeader adds 12. The truss recipes further down list DownRight first and
                // pass 12 to Alternate.
                var headerStrategy = new TrussHeader(new TrussFill(16, new Alternate(new UpRight(3), new DownRight(3), 3), MemberTypes.BRIRIVIK_400S200_54.Id), 12);
                var jambs = new JambsAndHeaders(new Asset<Recipe>(Wall_400_16oc_Child))
                {
                    HeaderStrategy = headerStrategy
                };

                // Same border as the other 400-series walls; only the header strategy
                // distinguishes this recipe from Wall_400_16oc.
                var boundary = new SimilarityToLoadDirection(0.5, MemberTypes.BRIRIVIK_400S200_54.Id, MemberTypes.BRIRIVIK_400T250_43.Id);

                var naming = new StandardNaming();
                var services = new ParallelOperationSeries("Service", new Vector2d(1, 0), 48d)
                {
                    AlignLeft = false,
                    FirstOffset = 24,
                    MinLastClearance = 12
                };
                var recipe = new Recipe(new List<IRegionStrategy>()
                {
                    jambs,
                    boundary,
                    naming,
                    services
                });
                // Suffix " | Truss Header" parallels the box header variant's naming.
                recipe.Name = "Wall 400 16\" oc | Truss Header";
                recipe.LengthUnits = LengthUnits.US_Imperial_Fractional_Inch_8;
                recipe.Id = Guid.Parse("398b128d-a3d6-479d-ab37-7c326e84cdb0");
                recipe.Color = ColorTranslator.FromHtml("#E7F2F8");
                return recipe;
            }
        }

        /// <summary>
        /// Top-level recipe with a single Panelization strategy that reuses the whole Wall_400_16oc
        /// recipe as its default panel, so one read builds three nested recipes: this one,
        /// Wall_400_16oc and Wall_400_16oc_Child.
        /// </summary>
        public static Recipe Wall_400_16oc_8FootPanels
        {
            get
            {
                // Wraps a freshly built Wall_400_16oc, so any change to that wall's strategies or
                // child carries into these panels.
                var defaultPanel = new Asset<Recipe>(Wall_400_16oc);
                // 96 equals 8 × 12, matching the 8' in the name when counted in inches; direction
                // (0, 1) is perpendicular to the (1, 0) used by every service series here.
                var panels = new Panelization(96, new Vector2d(0, 1), defaultPanel);
                var regionStrategies = new List<IRegionStrategy>()
                {
                    panels
                };
                // Leaves IsVisible unset like the other parents, and uses a colour of its own
                // rather than the panel wall's.
                return new Recipe(regionStrategies)
                {
                    Name = "Wall 400 16\" oc, 8' Max Panels",
                    LengthUnits = LengthUnits.US_Imperial_Fractional_Inch_8,
                    Id = Guid.Parse("04e42ebf-d304-4fd7-a6c4-1af94a09cdc4"),
                    Color = ColorTranslator.FromHtml("#B4F8C8")
                };
            }
        }
        #endregion

        #region
        /// <summary>
        /// Hidden 24 inch fill that uses the BRIRIVIK_400S200_54 member type. This child and its
        /// parent share the colour #A0E7E5.
        /// </summary>
        public static Recipe Wall_400_24oc_Child
        {
            // Same member Id as Wall_400_16oc_Child; only the spacing argument, name, Id and
            // colour differ.
            get
            {
                // 24 here pairs with the 24" in the name and in Wall_400_24oc.
                var fill = new WallFill(24, MemberTypes.BRIRIVIK_400S200_54.Id);
                var regionStrategies = new List<IRegionStrategy>()
                {
                    fill
                };
                return new Recipe(regionStrategies)
                {
                    Name = "Wall 400 24\" oc child",
                    LengthUnits = LengthUnits.US_Imperial_Fractional_Inch_8,
                    Id = Guid.Parse("110bacd6-201f-495c-9e45-fbdfcfb5bc99"),
                    Color = ColorTranslator.FromHtml("#A0E7E5"),
                    IsVisible = false
                };
            }
        }

        /// <summary>
        /// 24-spacing counterpart of Wall_400_16oc: border, naming and services are identical, and
        /// only the child, name, Id and colour change.
        /// </summary>
        public static Recipe Wall_400_24oc
        {
            get
            {
                // The only parent built on Wall_400_24oc_Child.
                var jambs = new JambsAndHeaders(new Asset<Recipe>(Wall_400_24oc_Child));

                // Same S/T pair as the 16-spacing 400 walls.
                var boundary = new SimilarityToLoadDirection(0.5, MemberTypes.BRIRIVIK_400S200_54.Id, MemberTypes.BRIRIVIK_400T250_43.Id);

                var naming = new StandardNaming();
                var services = new ParallelOperationSeries("Service", new Vector2d(1, 0), 48d)
                {
                    AlignLeft = false,
                    FirstOffset = 24,
                    MinLastClearance = 12
                };
                var recipe = new Recipe(new List<IRegionStrategy>()
                {
                    jambs,
                    boundary,
                    naming,
                    services
                });
                recipe.Name = "Wall 400 24\" oc";
                recipe.LengthUnits = LengthUnits.US_Imperial_Fractional_Inch_8;
                recipe.Id = Guid.Parse("8e35917f-5a8e-451f-8313-03fb694b8c81");
                recipe.Color = ColorTranslator.FromHtml("#A0E7E5");
                return recipe;
            }
        }

        #endregion

        #region
        /// <summary>
        /// Hidden 16 inch fill that uses BRIRIVIK_600S175_54.
        /// </summary>
        public static Recipe Wall_600_16oc_Child
        {
            // Each read builds a new fill with the 600-series member Id.
            get
            {
                // BRIRIVIK_600S175_54 is also the first member type passed to the border of both
                // 600 parents and the member of the 72-spacing truss fill.
                var fill = new WallFill(16, MemberTypes.BRIRIVIK_600S175_54.Id);
                var regionStrategies = new List<IRegionStrategy>()
                {
                    fill
                };
                return new Recipe(regionStrategies)
                {
                    Name = "Wall 600 16\" oc child",
                    LengthUnits = LengthUnits.US_Imperial_Fractional_Inch_8,
                    Id = Guid.Parse("b0a1c9df-f6dc-4c5e-b491-e441081d1889"),
                    Color = ColorTranslator.FromHtml("#FF00FF"),
                    IsVisible = false
                };
            }
        }

        /// <summary>
        /// 600-series 16-spacing wall, built exactly like Wall_400_16oc but with the 600 child and
        /// member pair.
        /// </summary>
        public static Recipe Wall_600_16oc
        {
            get
            {
                // No header strategy is set; the 600 walls have no box or truss header variant
                // here.
                var jambs = new JambsAndHeaders(new Asset<Recipe>(Wall_600_16oc_Child));

                // Member pair 600S175_54 then 600T216_54, used by both 600 walls.
                var boundary = new SimilarityToLoadDirection(0.5, MemberTypes.BRIRIVIK_600S175_54.Id, MemberTypes.BRIRIVIK_600T216_54.Id);

                var naming = new StandardNaming();
                var services = new ParallelOperationSeries("Service", new Vector2d(1, 0), 48d)
                {
                    AlignLeft = false,
                    FirstOffset = 24,
                    MinLastClearance = 12
                };
                var recipe = new Recipe(new List<IRegionStrategy>()
                {
                    jambs,
                    boundary,
                    naming,
                    services
                });
                recipe.Name = "Wall 600 16\" oc";
                recipe.LengthUnits = LengthUnits.US_Imperial_Fractional_Inch_8;
                // Guid.Parse accepts upper-case hex, so this Id parses the same way as the
                // lower-case ones elsewhere.
                recipe.Id = Guid.Parse("60E5772B-8519-441C-8657-C556AF2F16DC");
                recipe.Color = ColorTranslator.FromHtml("#FF00FF");
                return recipe;
            }
        }

        /// <summary>
        /// Hidden 24 inch fill that uses BRIRIVIK_600S175_54.
        /// </summary>
        public static Recipe Wall_600_24oc_Child
        {
            get
            {
                // Same member as Wall_600_16oc_Child, with spacing argument 24.
                var fill = new WallFill(24, MemberTypes.BRIRIVIK_600S175_54.Id);
                var regionStrategies = new List<IRegionStrategy>()
                {
                    fill
                };
                // Its colour string matches Wall_600_24oc.
                return new Recipe(regionStrategies)
                {
                    Name = "Wall 600 24\" oc child",
                    LengthUnits = LengthUnits.US_Imperial_Fractional_Inch_8,
                    Id = Guid.Parse("47af0f65-b083-4d73-a3c4-e1feff15b2c3"),
                    Color = ColorTranslator.FromHtml("#FF0000"),
                    IsVisible = false
                };
            }
        }

        /// <summary>
        /// 600-series 24-spacing wall; only the child, name, Id and colour differ from
        /// Wall_600_16oc.
        /// </summary>
        public static Recipe Wall_600_24oc
        {
            get
            {
                // Points at the 24-spacing 600 child.
                var jambs = new JambsAndHeaders(new Asset<Recipe>(Wall_600_24oc_Child));

                // Same 600 S/T pair as the 16-spacing wall.
                var boundary = new SimilarityToLoadDirection(0.5, MemberTypes.BRIRIVIK_600S175_54.Id, MemberTypes.BRIRIVIK_600T216_54.Id);

                var naming = new StandardNaming();
                var services = new ParallelOperationSeries("Service", new Vector2d(1, 0), 48d)
                {
                    AlignLeft = false,
                    FirstOffset = 24,
                    MinLastClearance = 12
                };
                var recipe = new Recipe(new List<IRegionStrategy>()
                {
                    jambs,
                    boundary,
                    naming,
                    services
                });
                recipe.Name = "Wall 600 24\" oc";
                recipe.LengthUnits = LengthUnits.US_Imperial_Fractional_Inch_8;
                // Also upper-case; parsed the same way as the others.
                recipe.Id = Guid.Parse("DEFA7591-0CEF-4D57-8BEE-F1AAC088E1F9");
                recipe.Color = ColorTranslator.FromHtml("#FF0000");
                return recipe;
            }
        }
        #endregion
        #region
        /// <summary>
        /// Hidden child for WP_1; its fill member WOLF_350S162_33 is used only by this pair.
        /// </summary>
        public static Recipe WOLF_WP_1_Child
        {
            get
            {
                // WOLF children all pass spacing argument 16 and differ only in member Id, name,
                // Id and colour.
                var fill = new WallFill(16, MemberTypes.WOLF_350S162_33.Id);
                var regionStrategies = new List<IRegionStrategy>()
                {
                    fill
                };
                return new Recipe(regionStrategies)
                {
                    Name = "WP_1_child",
                    LengthUnits = LengthUnits.US_Imperial_Fractional_Inch_8,
                    Id = Guid.Parse("25fceadb-9e25-47df-a49f-e1fa9326efd1"),
                    Color = ColorTranslator.FromHtml("#005D5D"),
                    IsVisible = false
                };
            }
        }

        /// <summary>
        /// WP_1 is the plain four-strategy wall with neither a member series nor a header; WP_2 has
        /// the same shape with the 550 member.
        /// </summary>
        public static Recipe WOLF_WP_1
        {
            get
            {
                var jambs = new JambsAndHeaders(new Asset<Recipe>(WOLF_WP_1_Child));

                // Both member-type arguments are the same Id, so whichever of the two the strategy
                // uses, it is this member; every WOLF border here passes one Id twice.
                var boundary = new SimilarityToLoadDirection(0.5, MemberTypes.WOLF_350S162_33.Id, MemberTypes.WOLF_350S162_33.Id);

                var naming = new StandardNaming();
                var services = new ParallelOperationSeries("Service", new Vector2d(1, 0), 48d)
                {
                    AlignLeft = false,
                    FirstOffset = 24,
                    MinLastClearance = 12
                };
                var recipe = new Recipe(new List<IRegionStrategy>()
                {
                    jambs,
                    boundary,
                    naming,
                    services
                });
                // WOLF names drop the spacing and member description used by the BRIRIVIK walls.
                recipe.Name = "WP_1";
                recipe.LengthUnits = LengthUnits.US_Imperial_Fractional_Inch_8;
                recipe.Id = Guid.Parse("21c8c2fe-8dff-4189-bffd-9debe48d1904");
                recipe.Color = ColorTranslator.FromHtml("#005D5D");
                return recipe;
            }
        }

        /// <summary>
        /// Hidden child for WP_2, using member WOLF_550S162_43.
        /// </summary>
        public static Recipe WOLF_WP_2_Child
        {
            get
            {
                // Member 550S162_43, shared with the WP_4 and WP_6 children.
                var fill = new WallFill(16, MemberTypes.WOLF_550S162_43.Id);
                var regionStrategies = new List<IRegionStrategy>()
                {
                    fill
                };
                return new Recipe(regionStrategies)
                {
                    Name = "WP_2_child",
                    LengthUnits = LengthUnits.US_Imperial_Fractional_Inch_8,
                    Id = Guid.Parse("c67e36f2-35d5-4458-a6f5-8d8bcdf507bd"),
                    Color = ColorTranslator.FromHtml("#F0E500"),
                    IsVisible = false
                };
            }
        }

        /// <summary>
        /// Same composition as WP_1, with the 550 member throughout.
        /// </summary>
        public static Recipe WOLF_WP_2
        {
            get
            {
                var jambs = new JambsAndHeaders(new Asset<Recipe>(WOLF_WP_2_Child));

                // One Id passed twice, matching the child's fill member.
                var boundary = new SimilarityToLoadDirection(0.5, MemberTypes.WOLF_550S162_43.Id, MemberTypes.WOLF_550S162_43.Id);

                var naming = new StandardNaming();
                var services = new ParallelOperationSeries("Service", new Vector2d(1, 0), 48d)
                {
                    AlignLeft = false,
                    FirstOffset = 24,
                    MinLastClearance = 12
                };
                var recipe = new Recipe(new List<IRegionStrategy>()
                {
                    jambs,
                    boundary,
                    naming,
                    services
                });
                recipe.Name = "WP_2";
                recipe.LengthUnits = LengthUnits.US_Imperial_Fractional_Inch_8;
                recipe.Id = Guid.Parse("de854e9c-aa05-425c-a5e8-82eb9de13778");
                recipe.Color = ColorTranslator.FromHtml("#F0E500");
                return recipe;
            }
        }

        /// <summary>
        /// Hidden child for WP_3; its member 350S162_43 differs from WP_1's 350S162_33 only in the
        /// suffix.
        /// </summary>
        public static Recipe WOLF_WP_3_Child
        {
            get
            {
                // The same member as the WP_5 child.
                var fill = new WallFill(16, MemberTypes.WOLF_350S162_43.Id);
                var regionStrategies = new List<IRegionStrategy>()
                {
                    fill
                };
                return new Recipe(regionStrategies)
                {
                    Name = "WP_3_Child",
                    LengthUnits = LengthUnits.US_Imperial_Fractional_Inch_8,
                    Id = Guid.Parse("b302d003-c352-4e0d-8280-d22142f5949a"),
                    Color = ColorTranslator.FromHtml("#DA5800"),
                    IsVisible = false
                };
            }
        }

        /// <summary>
        /// WP_3 adds both a truss header and a ParallelMemberSeries; WP_5 keeps the series without
        /// the header, and WP_1 has neither.
        /// </summary>
        public static Recipe WOLF_WP_3
        {
            get
            {
                var jambs = new JambsAndHeaders(new Asset<Recipe>(WOLF_WP_3_Child));
                // HeaderStrategy is assigned after construction but before jambs enters the list.
                // The header's TrussFill, the child fill and the border all use 350S162_43, so
                // changing the member means editing all three.
                jambs.HeaderStrategy = new TrussHeader(new TrussFill(16, new Alternate(new UpRight(3), new DownRight(3), 3), MemberTypes.WOLF_350S162_43.Id), 12);
                var boundary = new SimilarityToLoadDirection(0.5, MemberTypes.WOLF_350S162_43.Id, MemberTypes.WOLF_350S162_43.Id);

                var naming = new StandardNaming();
                // Argument order here is member Id, spacing 48, direction (1, 0), whereas
                // ParallelOperationSeries takes name, direction, then spacing. FirstOffset is
                // 48.8125 rather than the service series' 24.
                var series = new ParallelMemberSeries(MemberTypes.WOLF_350S162_43.Id, 48, new Vector2d(1, 0))
                {
                    FirstOffset = 48.8125,
                    AlignLeft = false,
                    MinLastClearance = 12,
                    Priority = -10,

                };
                var services = new ParallelOperationSeries("Service", new Vector2d(1, 0), 48d)
                {
                    AlignLeft = false,
                    FirstOffset = 24,
                    MinLastClearance = 12
                };
                // The member series comes before jambs; the rest of the order matches the other
                // wall parents.
                var recipe = new Recipe(new List<IRegionStrategy>()
                {
                    series,
                    jambs,
                    boundary,
                    naming,
                    services
                });
                recipe.Name = "WP_3";
                recipe.LengthUnits = LengthUnits.US_Imperial_Fractional_Inch_8;
                recipe.Id = Guid.Parse("41bcb6d6-0d45-4cea-9f74-8b322831c13a");
                recipe.Color = ColorTranslator.FromHtml("#DA5800");
                return recipe;
            }
        }

        /// <summary>
        /// Hidden child for WP_4, identical in fill to the WP_2 child apart from name, Id and
        /// colour.
        /// </summary>
        public static Recipe WOLF_WP_4_Child
        {
            get
            {
                // 550S162_43, the member also used by WP_4's header and border.
                var fill = new WallFill(16, MemberTypes.WOLF_550S162_43.Id);
                var regionStrategies = new List<IRegionStrategy>()
                {
                    fill
                };
                return new Recipe(regionStrategies)
                {
                    Name = "WP_4_Child",
                    LengthUnits = LengthUnits.US_Imperial_Fractional_Inch_8,
                    Id = Guid.Parse("77bdaaea-6be8-4d6b-8384-7dd4b6c31b0a"),
                    Color = ColorTranslator.FromHtml("#FC00FC"),
                    IsVisible = false
                };
            }
        }

        /// <summary>
        /// WP_4 mirrors WP_3 with the 550 member: truss header plus member series.
        /// </summary>
        public static Recipe WOLF_WP_4
        {
            get
            {
                var jambs = new JambsAndHeaders(new Asset<Recipe>(WOLF_WP_4_Child));
                // Same header shape as WP_3; only the member Id changes.
                jambs.HeaderStrategy = new TrussHeader(new TrussFill(16, new Alternate(new UpRight(3), new DownRight(3), 3), MemberTypes.WOLF_550S162_43.Id), 12);
                var boundary = new SimilarityToLoadDirection(0.5, MemberTypes.WOLF_550S162_43.Id, MemberTypes.WOLF_550S162_43.Id);

                var naming = new StandardNaming();
                // Same series settings as WP_3, using the 550 member.
                var series = new ParallelMemberSeries(MemberTypes.WOLF_550S162_43.Id, 48, new Vector2d(1, 0))
                {
                    FirstOffset = 48.8125,
                    AlignLeft = false,
                    MinLastClearance = 12,
                    Priority = -10,

                };
                var services = new ParallelOperationSeries("Service", new Vector2d(1, 0), 48d)
                {
                    AlignLeft = false,
                    FirstOffset = 24,
                    MinLastClearance = 12
                };
                // Series first, then the usual four strategies.
                var recipe = new Recipe(new List<IRegionStrategy>()
                {
                    series,
                    jambs,
                    boundary,
                    naming,
                    services
                });
                recipe.Name = "WP_4";
                recipe.LengthUnits = LengthUnits.US_Imperial_Fractional_Inch_8;
                recipe.Id = Guid.Parse("80e951ef-3019-40e9-9dfc-30299ec6113f");
                recipe.Color = ColorTranslator.FromHtml("#FC00FC");
                return recipe;
            }
        }

        /// <summary>
        /// Hidden child for WP_5, with the same fill as the WP_3 child.
        /// </summary>
        public static Recipe WOLF_WP_5_Child
        {
            get
            {
                // 350S162_43 again, matching the series and border in WP_5.
                var fill = new WallFill(16, MemberTypes.WOLF_350S162_43.Id);
                var regionStrategies = new List<IRegionStrategy>()
                {
                    fill
                };
                return new Recipe(regionStrategies)
                {
                    Name = "WP_5_Child",
                    LengthUnits = LengthUnits.US_Imperial_Fractional_Inch_8,
                    Id = Guid.Parse("5c9da7c1-952f-435f-b5e9-55d88116943d"),
                    Color = ColorTranslator.FromHtml("#FF4B4B"),
                    IsVisible = false
                };
            }
        }

        /// <summary>
        /// WP_5 is WP_3 without the truss header: the jambs keep no HeaderStrategy while the member
        /// series remains.
        /// </summary>
        public static Recipe WOLF_WP_5
        {
            get
            {
                // No header is assigned, which is the only strategy difference from WP_3.
                var jambs = new JambsAndHeaders(new Asset<Recipe>(WOLF_WP_5_Child));

                var boundary = new SimilarityToLoadDirection(0.5, MemberTypes.WOLF_350S162_43.Id, MemberTypes.WOLF_350S162_43.Id);

                var naming = new StandardNaming();
                // Same settings as WP_3's series, including Priority -10.
                var series = new ParallelMemberSeries(MemberTypes.WOLF_350S162_43.Id, 48, new Vector2d(1, 0))
                {
                    FirstOffset = 48.8125,
                    AlignLeft = false,
                    MinLastClearance = 12,
                    Priority = -10,

                };
                var services = new ParallelOperationSeries("Service", new Vector2d(1, 0), 48d)
                {
                    AlignLeft = false,
                    FirstOffset = 24,
                    MinLastClearance = 12
                };
                var recipe = new Recipe(new List<IRegionStrategy>()
                {
                    series,
                    jambs,
                    boundary,
                    naming,
                    services
                });
                recipe.Name = "WP_5";
                recipe.LengthUnits = LengthUnits.US_Imperial_Fractional_Inch_8;
                recipe.Id = Guid.Parse("ba578e43-a913-4da4-8d07-d815445935f8");
                recipe.Color = ColorTranslator.FromHtml("#FF4B4B");
                return recipe;
            }
        }

        /// <summary>
        /// Hidden child for WP_6, with the same fill as the WP_4 child.
        /// </summary>
        public static Recipe WOLF_WP_6_Child
        {
            get
            {
                var fill = new WallFill(16, MemberTypes.WOLF_550S162_43.Id);
                var regionStrategies = new List<IRegionStrategy>()
                {
                    fill
                };
                // This colour string is also used by the WP_1 pair.
                return new Recipe(regionStrategies)
                {
                    Name = "WP_6_Child",
                    LengthUnits = LengthUnits.US_Imperial_Fractional_Inch_8,
                    Id = Guid.Parse("497721ee-593d-4579-b0c7-297593a23381"),
                    Color = ColorTranslator.FromHtml("#005D5D"),
                    IsVisible = false
                };
            }
        }

        /// <summary>
        /// WP_6 is WP_4 without the truss header, keeping the 550 member series.
        /// </summary>
        public static Recipe WOLF_WP_6
        {
            get
            {
                var jambs = new JambsAndHeaders(new Asset<Recipe>(WOLF_WP_6_Child));

                var boundary = new SimilarityToLoadDirection(0.5, MemberTypes.WOLF_550S162_43.Id, MemberTypes.WOLF_550S162_43.Id);

                var naming = new StandardNaming();
                // Same series settings as WP_4's.
                var series = new ParallelMemberSeries(MemberTypes.WOLF_550S162_43.Id, 48, new Vector2d(1, 0))
                {
                    FirstOffset = 48.8125,
                    AlignLeft = false,
                    MinLastClearance = 12,
                    Priority = -10,

                };
                var services = new ParallelOperationSeries("Service", new Vector2d(1, 0), 48d)
                {
                    AlignLeft = false,
                    FirstOffset = 24,
                    MinLastClearance = 12
                };
                // Series first, then jambs, boundary, naming and services.
                var recipe = new Recipe(new List<IRegionStrategy>()
                {
                    series,
                    jambs,
                    boundary,
                    naming,
                    services
                });
                recipe.Name = "WP_6";
                recipe.LengthUnits = LengthUnits.US_Imperial_Fractional_Inch_8;
                recipe.Id = Guid.Parse("0a364856-9bfd-4fc5-afe4-06d99c22bb47");
                recipe.Color = ColorTranslator.FromHtml("#005D5D");
                return recipe;
            }
        }
        #endregion

        #region Framing

        /// <summary>
        /// Hidden child for the F10 framing recipe, filling with WOLF_10x2_67 at spacing argument
        /// 16.
        /// </summary>
        public static Recipe WOLF_F10_Child
        {
            get
            {
                // The F children differ only in member Id (10x2, 12x2 or 14x2), name, Id and
                // colour.
                var fill = new WallFill(16, MemberTypes.WOLF_10x2_67.Id);
                var regionStrategies = new List<IRegionStrategy>()
                {
                    fill
                };
                return new Recipe(regionStrategies)
                {
                    Name = "WOLF F10 child",
                    LengthUnits = LengthUnits.US_Imperial_Fractional_Inch_8,
                    Id = Guid.Parse("6e7b6193-a993-4163-9c54-43b418d37509"),
                    Color = ColorTranslator.FromHtml("#F8D210"),
                    IsVisible = false
                };
            }
        }

        /// <summary>
        /// F10 swaps the wall "Service" series for a "SwagedService" series and has no member
        /// series or header.
        /// </summary>
        public static Recipe WOLF_F10
        {
            get
            {
                var jambs = new JambsAndHeaders(new Asset<Recipe>(WOLF_F10_Child));

                // One member Id passed twice, matching the child fill.
                var boundary = new SimilarityToLoadDirection(0.5, MemberTypes.WOLF_10x2_67.Id, MemberTypes.WOLF_10x2_67.Id);

                var naming = new StandardNaming();
                // Spacing 12 * 7 = 84, FirstOffset 2 * 12 = 24 and MinLastClearance 2 * 12 = 24.
                // AlignLeft is not set, so it keeps whatever default ParallelOperationSeries has,
                // unlike the wall services, which set it false.
                var services = new ParallelOperationSeries("SwagedService", new Vector2d(1, 0), 12*7)
                {
                    FirstOffset = 2 * 12,
                    MinLastClearance = 2 * 12                };
                var recipe = new Recipe(new List<IRegionStrategy>()
                {
                    jambs,
                    boundary,
                    naming,
                    services
                });
                recipe.Name = "WOLF F10";
                recipe.LengthUnits = LengthUnits.US_Imperial_Fractional_Inch_8;
                recipe.Id = Guid.Parse("e5e01bc5-b74e-447f-b89c-4366d8681c03");
                recipe.Color = ColorTranslator.FromHtml("#F8D210");
                return recipe;
            }
        }


        /// <summary>
        /// Hidden child for F12 with member WOLF_12x2_67.
        /// </summary>
        public static Recipe WOLF_F12_Child
        {
            get
            {
                var fill = new WallFill(16, MemberTypes.WOLF_12x2_67.Id);
                var regionStrategies = new List<IRegionStrategy>()
                {
                    fill
                };
                return new Recipe(regionStrategies)
                {
                    Name = "WOLF F12 child",
                    LengthUnits = LengthUnits.US_Imperial_Fractional_Inch_8,
                    Id = Guid.Parse("ee4d066f-1258-4b3e-8bc9-c99149519e52"),
                    Color = ColorTranslator.FromHtml("#DC9D00"),
                    IsVisible = false
                };
            }
        }

        /// <summary>
        /// Same shape as F10, with the 12x2 member.
        /// </summary>
        public static Recipe WOLF_F12
        {
            get
            {
                var jambs = new JambsAndHeaders(new Asset<Recipe>(WOLF_F12_Child));

                var boundary = new SimilarityToLoadDirection(0.5, MemberTypes.WOLF_12x2_67.Id, MemberTypes.WOLF_12x2_67.Id);

                var naming = new StandardNaming();
                // Same SwagedService settings as F10: 84 spacing, 24 first offset, 24 clearance.
                var services = new ParallelOperationSeries("SwagedService", new Vector2d(1, 0), 12 * 7)
                {
                    FirstOffset = 2 * 12,
                    MinLastClearance = 2 * 12
                };
                var recipe = new Recipe(new List<IRegionStrategy>()
                {
                    jambs,
                    boundary,
                    naming,
                    services
                });
                recipe.Name = "WOLF F12";
                recipe.LengthUnits = LengthUnits.US_Imperial_Fractional_Inch_8;
                recipe.Id = Guid.Parse("2485f208-fe03-488b-bf04-d385bd59b69a");
                recipe.Color = ColorTranslator.FromHtml("#DC9D00");
                return recipe;
            }
        }



        /// <summary>
        /// Hidden child for F14 with member WOLF_14x2_67.
        /// </summary>
        public static Recipe WOLF_F14_Child
        {
            get
            {
                var fill = new WallFill(16, MemberTypes.WOLF_14x2_67.Id);
                var regionStrategies = new List<IRegionStrategy>()
                {
                    fill
                };
                return new Recipe(regionStrategies)
                {
                    Name = "WOLF F14 Child",
                    LengthUnits = LengthUnits.US_Imperial_Fractional_Inch_8,
                    Id = Guid.Parse("726f2b9a-46b3-4f71-b9c8-85daf446fb30"),
                    Color = ColorTranslator.FromHtml("#E56997"),
                    IsVisible = false
                };
            }
        }

        /// <summary>
        /// Same shape as F10, with the 14x2 member.
        /// </summary>
        public static Recipe WOLF_F14
        {
            get
            {
                var jambs = new JambsAndHeaders(new Asset<Recipe>(WOLF_F14_Child));

                var boundary = new SimilarityToLoadDirection(0.5, MemberTypes.WOLF_14x2_67.Id, MemberTypes.WOLF_14x2_67.Id);

                var naming = new StandardNaming();
                // Identical to the F10 and F12 series; a change meant for all three must be made
                // in each.
                var services = new ParallelOperationSeries("SwagedService", new Vector2d(1, 0), 12 * 7)
                {
                    FirstOffset = 2 * 12,
                    MinLastClearance = 2 * 12
                };
                var recipe = new Recipe(new List<IRegionStrategy>()
                {
                    jambs,
                    boundary,
                    naming,
                    services
                });
                recipe.Name = "WOLF F14";
                recipe.LengthUnits = LengthUnits.US_Imperial_Fractional_Inch_8;
                recipe.Id = Guid.Parse("900698a3-7119-4ef9-b116-ebf4331e795f");
                recipe.Color = ColorTranslator.FromHtml("#E56997");
                return recipe;
            }
        }

        #endregion

        #region Truss 24in Bays

        /// <summary>
        /// Hidden truss child whose only strategy is a TrussFill.
        /// </summary>
        public static Recipe Truss_24InchBays_Child
        {
            get
            {
                // Spacing argument 24, an Alternate of DownRight(3) then UpRight(3) with third
                // argument 12, and member ADSK_362S162_27; the 48-spacing child differs only in
                // the spacing argument.
                var fill = new TrussFill(24, new Alternate(new DownRight(3), new UpRight(3), 12), MemberTypes.ADSK_362S162_27.Id);
                var regionStrategies = new List<IRegionStrategy>() { fill };
                return new Recipe(regionStrategies)
                {
                    Name = "Truss 24\" Child",
                    LengthUnits = LengthUnits.US_Imperial_Fractional_Inch_8,
                    Id = Guid.Parse("81ee1ddd-8cca-4dd7-83bd-c3bca8495c5f"),
                    Color = ColorTranslator.FromHtml("#A18594"),
                    IsVisible = false
                };
            }
        }

        /// <summary>
        /// Truss parents list only jambs, border and naming: no service or member series.
        /// </summary>
        public static Recipe Truss_24InchBays
        {
            get
            {
                // Reaches the fill through JambsAndHeaders in the same way as the wall parents.
                var jambs = new JambsAndHeaders(new Asset<Recipe>(Truss_24InchBays_Child));
                // SimpleBorder receives the same member Id as the child's truss fill, unlike the
                // argument-less SimpleBorder of the 16 and 24 walls.
                var boundary = new SimpleBorder(MemberTypes.ADSK_362S162_27.Id);
                var naming = new StandardNaming();
                var regionStrategies = new List<IRegionStrategy>()
                {
                    jambs,
                    boundary,
                    naming
                };
                return new Recipe(regionStrategies)
                {
                    Name = "Truss 24\"",
                    LengthUnits = LengthUnits.US_Imperial_Fractional_Inch_8,
                    Id = Guid.Parse("b5bdb45e-8e10-40b4-a617-f8cb4fc54c55"),
                    Color = ColorTranslator.FromHtml("#A18594")
                };
            }
        }

        #endregion

        #region Truss 48in Bays
        /// <summary>
        /// Hidden 48-spacing truss child, otherwise matching the 24-spacing one.
        /// </summary>
        public static Recipe Truss_48InchBays_Child
        {
            get
            {
                // Only the first argument (48) differs from the 24-spacing truss fill.
                var fill = new TrussFill(48, new Alternate(new DownRight(3), new UpRight(3),12), MemberTypes.ADSK_362S162_27.Id);
                var regionStrategies = new List<IRegionStrategy>() { fill };
                return new Recipe(regionStrategies)
                {
                    Name = "Truss 48\" Child",
                    LengthUnits = LengthUnits.US_Imperial_Fractional_Inch_8,
                    Id = Guid.Parse("04bb8b3f-a6b3-4c49-8e66-c1f50e6b0e50"),
                    Color = ColorTranslator.FromHtml("#20214F"),
                    IsVisible = false
                };
            }
        }

        /// <summary>
        /// Same composition as Truss_24InchBays, using the 48-spacing child.
        /// </summary>
        public static Recipe Truss_48InchBays
        {
            get
            {
                var jambs = new JambsAndHeaders(new Asset<Recipe>(Truss_48InchBays_Child));
                // Same ADSK border member as the 24-spacing truss.
                var boundary = new SimpleBorder(MemberTypes.ADSK_362S162_27.Id);
                var naming = new StandardNaming();
                var regionStrategies = new List<IRegionStrategy>()
                {
                    jambs,
                    boundary,
                    naming
                };
                return new Recipe(regionStrategies)
                {
                    Name = "Truss 48\"",
                    LengthUnits = LengthUnits.US_Imperial_Fractional_Inch_8,
                    Id = Guid.Parse("e432100f-8c17-49b4-847c-fd6aa5da5d9c"),
                    Color = ColorTranslator.FromHtml("#20214F")
                };
            }
        }

        #endregion

        #region Truss 72in Bays
        /// <summary>
        /// Hidden truss fill with 72 inch bays. It uses BRIRIVIK_600S175_54 instead of the ADSK
        /// member type used by the narrower trusses.
        /// </summary>
        public static Recipe Truss_72InchBays_Child
        {
            // Each read builds a new 72-spacing truss fill.
            get
            {
                // Keeps the DownRight(3), UpRight(3), 12 pattern of the narrower trusses; the
                // spacing and member Id are what change.
                var fill = new TrussFill(72, new Alternate(new DownRight(3), new UpRight(3), 12), MemberTypes.BRIRIVIK_600S175_54.Id);
                var regionStrategies = new List<IRegionStrategy>() { fill };
                return new Recipe(regionStrategies)
                {
                    Name = "Truss 72\" Child",
                    LengthUnits = LengthUnits.US_Imperial_Fractional_Inch_8,
                    Id = Guid.Parse("1d4c7514-aaba-4e13-b819-e5fea2b642bb"),
                    Color = ColorTranslator.FromHtml("#5D9B9B"),
                    IsVisible = false
                };
            }
        }

        /// <summary>
        /// The same as Truss_24InchBays, but with the 72 inch child and the BRIRIVIK_600S175_54
        /// border member.
        /// </summary>
        public static Recipe Truss_72InchBays
        {
            // Reading this also builds a new Truss_72InchBays_Child through the Asset below.
            get
            {
                var jambs = new JambsAndHeaders(new Asset<Recipe>(Truss_72InchBays_Child));
                // The border member matches the child's fill member, as in the other truss
                // parents.
                var boundary = new SimpleBorder(MemberTypes.BRIRIVIK_600S175_54.Id);
                var naming = new StandardNaming();
                var regionStrategies = new List<IRegionStrategy>()
                {
                    jambs,
                    boundary,
                    naming
                };
                return new Recipe(regionStrategies)
                {
                    Name = "Truss 72\"",
                    LengthUnits = LengthUnits.US_Imperial_Fractional_Inch_8,
                    Id = Guid.Parse("a2aa3f4f-cedb-484b-991b-505aafe01552"),
                    Color = ColorTranslator.FromHtml("#5D9B9B")
                };
            }
        }

        #endregion

        #endregion
    }
}
