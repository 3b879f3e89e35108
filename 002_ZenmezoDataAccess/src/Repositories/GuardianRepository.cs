/*
 * Deletes all guardian rows belonging to a pupil in one LinqToDB delete statement, without loading
 * the rows first.
 */
using Zenmezo.DataAccess.Entities;
using LinqToDB;
using System.Linq;

namespace Zenmezo.DataAccess.Repositories {
    public class GuardianRepository : Repository<Guardian> {
        public GuardianRepository(UnitOfWork uow) : base(uow) {
        }

        public void DeleteBy(Pupil pupil) {
            GetTable().Where(x => x.PupilId == pupil.Id)                
                .Delete();
        }
    }
}
