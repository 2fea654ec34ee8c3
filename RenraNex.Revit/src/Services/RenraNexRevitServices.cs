using Microsoft.Extensions.DependencyInjection;
using RenraNex.Members;
using RenraNex.Revit.Services.Families;
using RenraNex.Revit.Services.Families.Abstractions;
using RenraNex.Revit.Services.Families.Implementations;
using RenraNex.Revit.Services.Families.Registrations;
using RenraNex.Revit.Services.Families.Registrations.MemberTypes;
using RenraNex.Systems.CRC.MemberTypes;
using RenraNex.Systems.HSS.MemberTypes;
using RenraNex.Stud.MemberTypes;

namespace RenraNex.Revit.Services;

/// <summary>
/// Extension methods for registering RenraNex Revit services in the dependency injection container.
/// </summary>
public static class RenraNexRevitServices
{
    /// <summary>
    /// Adds RenraNex's Revit-related services to the service collection.
    /// </summary>
    /// <param name="services">The service collection to add services to.</param>
    /// <returns>The service collection for chaining.</returns>
    public static IServiceCollection AddRenraNexRevit(this IServiceCollection services)
    {
        // Register Revit family options and services
        services.AddOptions<RevitFamilyOptions>();
        // Both services are singletons, so a single resolver and a single family service live for
        // the whole container lifetime.
        services.AddSingleton<IFamilyFileResolver, FamilyFileResolver>();
        services.AddSingleton<IRevitFamilyService, RevitFamilyService>();
        
        // Configure the framing families with their associated file names.
        services.Configure<RevitFamilyOptions>(options =>
        {
            // Each member type is bound to a family file and to a mapper that sets that family's
            // parameters. The label family has no domain type, so it is registered by key instead.
            options
                .AddFamilyType(new FamilyTypeRegistration<IMemberType>(typeof(StudMemberType), "SF_StudMember.rfa", new StudFamilyMapper()))
                .AddFamilyType(new FamilyTypeRegistration<IMemberType>(typeof(CrcMemberType), "SF_CRCMember.rfa", new CrcFamilyMapper()))
                .AddFamilyType(new FamilyTypeRegistration<IMemberType>(typeof(HssMemberType), "SF_HSSMember.rfa", new HssFamilyMapper()))
                .AddFamily(new FamilyRegistration(FamilyKeys.Label3d, "SF_Label3D.rfa"));
        });
        // The same collection is returned so that further registrations can be chained.
        return services;
    }
}
