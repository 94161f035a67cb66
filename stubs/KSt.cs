/*
 * Stand-in for the filing tool's data interfaces and its database: the stored jobs are kept in the
 * plain file Jobs.xml (a serialized list of Job) in the data folder named by the setting DataFolder.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Xml.Serialization;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Tool.KSt.Interfaces
{
  public sealed class Job
  {
    public Guid JobId { get; set; }

    public string Action { get; set; }

    public string JobState { get; set; }

    public string ElsterStatus { get; set; }

    public int Ob5 { get; set; }

    public int Consultant { get; set; }

    public int Client { get; set; }

    public int? Base { get; set; }

    public string Steuernummer { get; set; }

    public int Year { get; set; }

    public DateTime LastActionTimestamp { get; set; }

    public string TeleId { get; set; }

    public string User { get; set; }
  }

  public interface IDatabaseLayer
  {
    List<Job> ReadAllJobs();

    void DeleteJob(Guid jobId);
  }

  public interface IDataService
  {
    IDatabaseLayer CreateDatabaseLayer(WorkItem workItem);
  }

  public sealed class FileDataService : IDataService
  {
    private readonly NameValueCollection settings;

    public FileDataService(NameValueCollection settings)
    {
      this.settings = settings;
    }

    public IDatabaseLayer CreateDatabaseLayer(WorkItem workItem)
    {
      return new FileDatabaseLayer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, settings["DataFolder"], "Jobs.xml"));
    }
  }

  public sealed class FileDatabaseLayer : IDatabaseLayer
  {
    private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(List<Job>));
    private readonly string file;

    public FileDatabaseLayer(string file)
    {
      this.file = file;
    }

    public List<Job> ReadAllJobs()
    {
      using (var stream = File.OpenRead(file))
      {
        return (List<Job>)Serializer.Deserialize(stream);
      }
    }

    public void DeleteJob(Guid jobId)
    {
      var jobs = ReadAllJobs();
      jobs.RemoveAll(job => job.JobId == jobId);
      using (var stream = File.Create(file))
      {
        Serializer.Serialize(stream, jobs);
      }
    }
  }
}
