/*
 * Posts analytics records as JSON to the analytics API. Each method returns true when the post
 * completes and false on any exception; none of them throws. Command, Export and Project report
 * their own failures through Error under a fixed identifier. Error swallows its own failures, so a
 * failed report cannot loop back into more reporting. Export uploads the whole project first when
 * its JSON is small enough.
 */
using RenraNex.Projects;
using RenraNex.Web;
using System;
using System.Threading.Tasks;
using System.Text.Json;
using System.Text;

namespace RenraNex.Logging;

public static class Log
{
    /// <summary>
    /// The default fileId is the default Guid value.
    /// </summary>
    public static async Task<bool> Command(RenraNexProject project, Commands.ICommand cmd, bool status,
        Guid fileId = new())
    {
        try
        {
            var data = JsonSerializer.Serialize(new { CommandName = cmd.GetType().Name, FileId = fileId.ToString(), Status = status });
            await Api.Post<bool>(Api.ApiType.AnalyticsApi, "LogCommand", data);
            return true;
        }
        catch (Exception error)
        {
            await Error(RenraNexProject.ActiveProject, "CAC4D6C4-E9BA-4821-AC02-5EF0115D4C93", error.Message);
            return false;
        }
    }

    public static async Task<bool> Export(RenraNexProject project, bool status, Guid fileId = new())
    {
        try
        {
            var projectData = project.ToJson();
            var byteSize = Encoding.UTF8.GetByteCount(projectData);
            // 1048576 is 1024 × 1024, so this is the size in mebibytes. For example, 5,242,880
            // bytes gives 5.0.
            double megabytes = byteSize / 1048576.0;

            // Projects under 10 MB are uploaded under fileId. Larger ones are not uploaded, and
            // fileId is reset to the default Guid, the same value used when no id is passed. The
            // result of the upload is not checked, so the export record is posted either way.
            if (megabytes < 10)
                await Project(project, fileId);
            else
                fileId = new();

            var data = JsonSerializer.Serialize(new { FileId = fileId.ToString(), Status = status });
            await Api.Post<bool>(Api.ApiType.AnalyticsApi, "LogExport", data);
            return true;
        }
        catch (Exception error)
        {
            await Error(RenraNexProject.ActiveProject, "129A9F59-0DFD-4C3B-8A33-6F1E19E95EB7", error.Message);
            return false;
        }
    }

    public static async Task<bool> Error(RenraNexProject project, string errorId, string errorMsg,
        Guid fileId = new())
    {
        try
        {
            var data = JsonSerializer.Serialize(new { FileId = fileId.ToString(), ErrorId = errorId, ErrorMessage = errorMsg });
            await Api.Post<bool>(Api.ApiType.AnalyticsApi, "LogError", data);
            return true;
        }
        catch
        {
            return false;
        }
    }

    public static async Task<bool> Project(RenraNexProject project, Guid fileId)
    {
        try
        {
            // The uploaded file is named after the id, for example "<id>.json".
            var data = JsonSerializer.Serialize(new { FileName = $"{fileId}.json", ProjectData = project.ToJson() });
            await Api.Post<bool>(Api.ApiType.AnalyticsApi, "LogProject", data);
            return true;
        }
        catch (Exception error)
        {
            await Error(RenraNexProject.ActiveProject, "5DA79C6C-44DC-445F-AA1E-F8A9CE28E092", error.Message);
            return false;
        }
    }
}
