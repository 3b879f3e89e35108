/*
 * Generic entity store keyed by Guid: get by id, save, update, delete by entity or id, list all.
 */
using System;
using System.Collections.Generic;

namespace Zenmezo.DataAccess.Repositories;

public interface IRepository<T>
{
    T? Get(Guid id);

    void Save(T value);

    void Update(T value);

    void Delete(T value);

    void Delete(Guid id);

    IEnumerable<T> GetAll();
}
