using PrideTro.Models;
using SQLite;

namespace PrideTro.Data
{
    /// <summary>
    /// The registered machines, kept in a SQLite file; a machine is keyed by its MAC address.
    /// </summary>
    public class MachineDatabase
    {
        private readonly SQLiteAsyncConnection database;

        public MachineDatabase(string path)
        {
            database = new SQLiteAsyncConnection(path);
            database.CreateTableAsync<MachineModel>().Wait();
        }

        public Task<List<MachineModel>> GetMachinesAsync() => database.Table<MachineModel>().ToListAsync();

        /// <summary>
        /// A machine with the same MAC address is replaced.
        /// </summary>
        public Task<int> SaveMachineAsync(MachineModel machine) => database.InsertOrReplaceAsync(machine);

        public Task<int> DeleteMachineAsync(MachineModel machine) => database.DeleteAsync(machine);
    }
}
