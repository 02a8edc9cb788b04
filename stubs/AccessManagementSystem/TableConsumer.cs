// Stand-in for the Access Management System (AMS): the base of its OSS-SO service's consumers of one in-memory table.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ixdalin.MessageBroker.Contracts.RequestResponse;
using MassTransit;

namespace AccessManagementSystem
{
    /// <summary>
    /// Answers the get, add, update and delete requests of one table of <see cref="OssSoData"/>: add gives a new id;
    /// an unknown id answers 404, an empty name or a reference to an item that is not there answers 400.
    /// </summary>
    public abstract class TableConsumer<TKey, T>
        where T : class
    {
        private readonly OssSoData _data;
        private readonly Dictionary<TKey, T> _table;
        private readonly Func<T, TKey> _getId;
        private readonly Action<T, TKey> _setId;
        private readonly Func<T, string> _getName;
        private readonly Func<TKey> _newId;

        protected TableConsumer(OssSoData data, Dictionary<TKey, T> table, Func<T, TKey> getId, Action<T, TKey> setId, Func<T, string> getName, Func<TKey> newId)
        {
            _data = data;
            _table = table;
            _getId = getId;
            _setId = setId;
            _getName = getName;
            _newId = newId;
        }

        protected static Guid[] Ids(Guid? id) => id == null ? null : new[] { id.Value };

        /// <summary>Answers all items, or those with the given ids.</summary>
        protected Task Get<TResponse>(ConsumeContext context, IEnumerable<TKey> ids, Func<IList<T>, object> response)
            where TResponse : class
        {
            lock (_data.Sync)
            {
                var items = ids == null ? _table.Values.ToList() : ids.Where(_table.ContainsKey).Select(id => _table[id]).ToList();
                return context.RespondAsync<TResponse>(response(items));
            }
        }

        protected Task Add<TResponse>(ConsumeContext context, T item, Func<T, object> response)
            where TResponse : class
        {
            lock (_data.Sync)
            {
                _setId(item, _newId());
                return Store<TResponse>(context, item, response);
            }
        }

        protected Task Update<TResponse>(ConsumeContext context, T item, Func<T, object> response)
            where TResponse : class
        {
            lock (_data.Sync)
            {
                return _table.ContainsKey(_getId(item))
                    ? Store<TResponse>(context, item, response)
                    : Error(context, 404, $"There is no item with id {_getId(item)}.");
            }
        }

        protected Task Delete<TResponse>(ConsumeContext context, TKey id, Func<T, object> response)
            where TResponse : class
        {
            lock (_data.Sync)
            {
                return _table.Remove(id, out var item)
                    ? context.RespondAsync<TResponse>(response(item))
                    : Error(context, 404, $"There is no item with id {id}.");
            }
        }

        private Task Store<TResponse>(ConsumeContext context, T item, Func<T, object> response)
            where TResponse : class
        {
            lock (_data.Sync)
            {
                if (string.IsNullOrWhiteSpace(_getName(item)))
                {
                    return Error(context, 400, "The name must not be empty.");
                }

                var missing = _data.MissingReference(item);
                if (missing != null)
                {
                    return Error(context, 400, missing);
                }

                _table[_getId(item)] = item;
                return context.RespondAsync<TResponse>(response(item));
            }
        }

        /// <summary>Answers an <see cref="IErrorResponse"/>, or a fault where the requester does not accept one.</summary>
        private static Task Error(ConsumeContext context, int errorCode, string errorMessage)
        {
            if (!context.IsResponseAccepted<IErrorResponse>(false))
            {
                throw new InvalidOperationException(errorMessage);
            }

            return context.RespondAsync<IErrorResponse>(new { ErrorCode = errorCode, ErrorMessage = errorMessage });
        }
    }
}
