// Stand-in for BssCoreV2's data access: one SQLite database in memory, through EF Core, with ONE
// DbContext that every layer of every service uses, and the layer base class with Get, Insert,
// Update, Delete and SaveChanges.
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;

namespace BssCoreV2.Data
{
    public class StandInDbContext : DbContext
    {
        private static SqliteConnection _connection;
        private static StandInDbContext _current;

        public static StandInDbContext Current
        {
            get
            {
                if (_current == null) Reset();
                return _current;
            }
        }

        /// <summary>Starts again from an empty database.</summary>
        public static void Reset()
        {
            _current?.Dispose();
            _connection?.Dispose();
            _connection = new SqliteConnection("Data Source=:memory:");
            _connection.Open();
            _current = new StandInDbContext();
            _current.Database.EnsureCreated();
        }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            optionsBuilder.UseSqlite(_connection);
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // Every class of this assembly with a [Key] property is a table.
            var tables = typeof(StandInDbContext).Assembly.GetTypes()
                .Where(t => t.GetProperties().Any(p => p.IsDefined(typeof(KeyAttribute), false)));
            foreach (var table in tables) modelBuilder.Entity(table);
        }

        /// <summary>Commits all that is queued; a failed save discards it and rethrows.</summary>
        public void SaveQueued()
        {
            try
            {
                SaveChanges();
            }
            catch (Exception)
            {
                ChangeTracker.Clear();
                throw;
            }
        }
    }

    public abstract class StandInLayer<T> where T : class
    {
        protected static StandInDbContext Db => StandInDbContext.Current;

        public IQueryable<T> Get() => Db.Set<T>();
        public void Insert(T model) => Db.Set<T>().Add(model);
        public void Update(T model) => Db.Set<T>().Update(model);
        public void Delete(T model) => Db.Set<T>().Remove(model);
        public void SaveChanges() => Db.SaveQueued();
    }
}
