/*
 * Reads and deletes mark scale templates grouped by mark system type and scale type. The IsDefault
 * flag splits each group into a default template and the non-default ones, and every query runs on
 * the unit of work's shared connection.
 */
using Zenmezo.DataAccess.Entities;
using LinqToDB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenmezo.DataAccess.Repositories
{
    public class MarkScaleTemplateRepository : Repository<MarkScaleTemplate>
    {
        public MarkScaleTemplateRepository(UnitOfWork uow) : base(uow)
        {
        }

        public IEnumerable<MarkScaleTemplate> GetBy(Guid markSystemTypeId, MarkScaleType markScaleType)
        {
            var db = this.UnitOfWork.ConnectionProvider.DataConnection;
            var dbEntity = db.GetTable<MarkScaleTemplate>();
            // Enum values are compared as integers, and ToList runs the query here rather than
            // when the caller enumerates.
            var config = dbEntity.Where(x => x.MarkSystemTypeId == markSystemTypeId && (int)x.MarkScaleType == (int)markScaleType && x.IsDefault == false).ToList();
            return config;
        }

        public MarkScaleTemplate? GetDefaultMarkScaleTemplate(Guid markSystemTypeId, MarkScaleType markScaleType)
        {
            var db = this.UnitOfWork.ConnectionProvider.DataConnection;
            var dbEntity = db.GetTable<MarkScaleTemplate>();
            // Returns null when the group has no default template.
            var template = dbEntity.Where(x => x.MarkSystemTypeId == markSystemTypeId && (int)x.MarkScaleType == (int)markScaleType && x.IsDefault == true).FirstOrDefault();
            return template;
        }

        public void DeleteBy(MarkScaleTemplate markScaleTemplate)
        {
            var db = this.UnitOfWork.ConnectionProvider.DataConnection;
            var dbEntity = db.GetTable<MarkScaleTemplate>();
            // Only the passed template's group keys are used, so all non-default templates in that
            // group are deleted and the default one is kept.
            dbEntity.Where(x => x.MarkSystemTypeId == markScaleTemplate.MarkSystemTypeId
                        && (int)x.MarkScaleType == (int)markScaleTemplate.MarkScaleType
                        && x.IsDefault == false).Delete();
        }
    }
}
