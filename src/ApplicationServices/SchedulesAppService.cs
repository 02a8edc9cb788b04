/*
 * Serves schedule reads and changes by sending MassTransit request/response messages and mapping
 * the replies with AutoMapper. Each operation builds one of the private request classes, sends it
 * through the matching request client and maps the bus payload in the reply back into the local
 * Schedule type. Operations that ask for both a success reply and an IErrorResponse turn a
 * completed error reply into a DomainException before reading the success reply. The five injected
 * dependencies are checked for null once in the constructor and are only read after that.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using Ixdalin.MessageBroker.Contracts.RequestResponse;
using Ixdalin.MessageBroker.Contracts.RequestResponse.OssSo.Schedules;
using Ixdalin.OSSSO.Configurator.Contracts;
using Ixdalin.OSSSO.Configurator.Exceptions;
using MassTransit;

namespace Ixdalin.OSSSO.Configurator.ApplicationServices
{
    public class SchedulesAppService : ISchedulesAppService
    {
        private readonly IMapper _mapper;
        /// <summary>
        /// One client serves both the list query and the by-id query; the Id carried in
        /// SchedulesRequest tells them apart.
        /// </summary>
        private readonly IRequestClient<ISchedulesRequest> _getRequestClient;
        private readonly IRequestClient<IAddScheduleRequest> _addRequestClient;
        private readonly IRequestClient<IUpdateScheduleRequest> _updateRequestClient;
        private readonly IRequestClient<IDeleteScheduleRequest> _deleteRequestClient;

        public SchedulesAppService(IMapper mapper,
                                   IRequestClient<ISchedulesRequest> getRequestClient,
                                   IRequestClient<IAddScheduleRequest> addRequestClient,
                                   IRequestClient<IUpdateScheduleRequest> updateRequestClient,
                                   IRequestClient<IDeleteScheduleRequest> deleteRequestClient)
        {
            // A missing dependency fails here at construction rather than on the first call.
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _getRequestClient = getRequestClient ?? throw new ArgumentNullException(nameof(getRequestClient));
            _addRequestClient = addRequestClient ?? throw new ArgumentNullException(nameof(addRequestClient));
            _updateRequestClient = updateRequestClient ?? throw new ArgumentNullException(nameof(updateRequestClient));
            _deleteRequestClient = deleteRequestClient ?? throw new ArgumentNullException(nameof(deleteRequestClient));
        }

        /// <inheritdoc/>
        public async Task<IReadOnlyList<Schedule>> GetSchedulesAsync(CancellationToken cancellationToken)
        {
            // A null id asks for every schedule; only ISchedulesResponse is requested here, so
            // there is no IErrorResponse branch as in the other methods.
            var response = await _getRequestClient.GetResponse<ISchedulesResponse>(new SchedulesRequest(null), cancellationToken);
            // A missing message, a null list and an empty list all yield an empty array, so
            // callers never receive null.
            var schedules = response?.Message?.Schedules;
            if (schedules == null || schedules.Count == 0)
            {
                return Array.Empty<Schedule>();
            }

            // Each bus schedule is mapped on its own, and the result is materialised into a new
            // list.
            return schedules.Select(x => _mapper.Map<Schedule>(x)).ToList();
        }

        /// <inheritdoc/>
        public async Task<Schedule> GetScheduleByIdAsync(Guid id, CancellationToken cancellationToken)
        {
            // With two response types, only the task matching the reply that actually arrives
            // completes successfully.
            var (responseTask, faultTask) = await _getRequestClient.GetResponse<ISchedulesResponse, IErrorResponse>(new SchedulesRequest(id), cancellationToken);
            // The error task is checked first so an error reply surfaces as a DomainException
            // carrying the remote message, rather than from awaiting the success task that did not
            // complete.
            if (faultTask.IsCompletedSuccessfully)
            {
                var fault = await faultTask;
                throw new DomainException(fault.Message);
            }

            var response = await responseTask;
            var schedules = response?.Message?.Schedules;
            if (schedules == null || schedules.Count == 0)
            {
                // An id with no match becomes KeyNotFoundException; if several schedules come
                // back, only the first is mapped.
                throw new KeyNotFoundException($"There is no schedule for id {id}");
            }

            return _mapper.Map<Schedule>(schedules.First());
        }

        /// <inheritdoc/>
        public async Task<Schedule> AddScheduleAsync(Schedule schedule, CancellationToken cancellationToken)
        {
            if (schedule == null)
            {
                throw new ArgumentNullException(nameof(schedule));
            }

            // The fully qualified name selects the bus payload type, which is separate from the
            // local Schedule.
            var busSchedule = _mapper.Map<MessageBroker.Contracts.Payloads.Schedule>(schedule);
            var request = new AddScheduleRequest(busSchedule);
            var (responseTask, faultTask) = await _addRequestClient.GetResponse<IScheduleModifiedResponse, IErrorResponse>(request, cancellationToken);
            if (faultTask.IsCompletedSuccessfully)
            {
                var fault = await faultTask;
                throw new DomainException(fault.Message);
            }

            var response = await responseTask;

            // The returned schedule comes from the reply, not from the input, so it reflects what
            // the responder reports.
            return _mapper.Map<Schedule>(response.Message.Schedule);
        }

        /// <inheritdoc/>
        public async Task<Schedule> UpdateScheduleAsync(Guid id, Schedule schedule, CancellationToken cancellationToken)
        {
            if (schedule == null)
            {
                throw new ArgumentNullException(nameof(schedule));
            }

            var busSchedule = _mapper.Map<MessageBroker.Contracts.Payloads.Schedule>(schedule);
            // The id argument overwrites any Id the mapper copied, so an input carrying Id A with
            // id B sends an update for B.
            busSchedule.Id = id;
            var request = new UpdateScheduleRequest(busSchedule);
            var (responseTask, faultTask) = await _updateRequestClient.GetResponse<IScheduleModifiedResponse, IErrorResponse>(request, cancellationToken);
            if (faultTask.IsCompletedSuccessfully)
            {
                var fault = await faultTask;
                throw new DomainException(fault.Message);
            }

            var response = await responseTask;

            return _mapper.Map<Schedule>(response.Message.Schedule);
        }

        /// <inheritdoc/>
        public async Task<Schedule> DeleteScheduleAsync(Guid id, CancellationToken cancellationToken)
        {
            // Delete sends only the id and, on success, maps the schedule the reply reports.
            var (responseTask, faultTask) = await _deleteRequestClient.GetResponse<IScheduleModifiedResponse, IErrorResponse>(new DeleteScheduleRequest(id), cancellationToken);
            if (faultTask.IsCompletedSuccessfully)
            {
                var fault = await faultTask;
                throw new DomainException(fault.Message);
            }

            var response = await responseTask;
            return _mapper.Map<Schedule>(response.Message.Schedule);
        }

        /// <summary>
        /// An Id of null requests all schedules, and a value requests one.
        /// </summary>
        private class SchedulesRequest : ISchedulesRequest
        {
            public SchedulesRequest(Guid? id)
            {
                Id = id;
            }

            public Guid? Id { get; }
        }

        private class AddScheduleRequest : IAddScheduleRequest
        {
            public AddScheduleRequest(MessageBroker.Contracts.Payloads.Schedule schedule)
            {
                // A null payload is rejected before any request is built around it.
                Schedule = schedule ?? throw new ArgumentNullException(nameof(schedule));
            }

            public MessageBroker.Contracts.Payloads.Schedule Schedule { get; }
        }

        private class UpdateScheduleRequest : IUpdateScheduleRequest
        {
            public UpdateScheduleRequest(MessageBroker.Contracts.Payloads.Schedule schedule)
            {
                // Same rule as AddScheduleRequest: an update request always carries a schedule.
                Schedule = schedule ?? throw new ArgumentNullException(nameof(schedule));
            }

            public MessageBroker.Contracts.Payloads.Schedule Schedule { get; }
        }

        private class DeleteScheduleRequest : IDeleteScheduleRequest
        {
            public DeleteScheduleRequest(Guid id)
            {
                Id = id;
            }

            public Guid Id { get; }
        }
    }
}
