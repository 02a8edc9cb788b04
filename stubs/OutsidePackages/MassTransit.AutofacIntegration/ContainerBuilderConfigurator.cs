// Stand-in for the MassTransit.Autofac package, which no registry serves: registers consumers and request
// clients in an Autofac container, and resolves a consumer in its own lifetime scope for each message.
using System.Threading.Tasks;
using Autofac;
using GreenPipes;
using MassTransit.Context;

namespace MassTransit.AutofacIntegration
{
    public interface IContainerBuilderConfigurator
    {
        void AddConsumer<T>() where T : class, IConsumer;

        void AddRequestClient<T>() where T : class;
    }

    public class ContainerBuilderConfigurator : IContainerBuilderConfigurator
    {
        private readonly ContainerBuilder _builder;

        public ContainerBuilderConfigurator(ContainerBuilder builder)
        {
            _builder = builder;
        }

        public void AddConsumer<T>() where T : class, IConsumer
        {
            _builder.RegisterType<T>();
        }

        public void AddRequestClient<T>() where T : class
        {
            _builder.Register(context => context.Resolve<IBus>().CreateRequestClient<T>())
                .As<IRequestClient<T>>()
                .SingleInstance();
        }
    }

    public static class ReceiveEndpointConfiguratorExtensions
    {
        public static void ConfigureConsumer<T>(this IReceiveEndpointConfigurator configurator, IComponentContext context)
            where T : class, IConsumer
        {
            configurator.Consumer(new AutofacConsumerFactory<T>(context.Resolve<ILifetimeScope>()));
        }

        private class AutofacConsumerFactory<TConsumer> : IConsumerFactory<TConsumer>
            where TConsumer : class
        {
            private readonly ILifetimeScope _scope;

            public AutofacConsumerFactory(ILifetimeScope scope)
            {
                _scope = scope;
            }

            public async Task Send<TMessage>(ConsumeContext<TMessage> context, IPipe<ConsumerConsumeContext<TConsumer, TMessage>> next)
                where TMessage : class
            {
                // This stub opens the message scope without registering the incoming
                // ConsumeContext in it, unlike MassTransit's Autofac integration, which does so
                // that a consumer can take the context through its constructor.
                await using var messageScope = _scope.BeginLifetimeScope();
                var consumer = messageScope.Resolve<TConsumer>();
                await next.Send(new ConsumerConsumeContextScope<TConsumer, TMessage>(context, consumer));
            }

            public void Probe(ProbeContext context)
            {
                context.CreateConsumerFactoryScope<TConsumer>("autofac");
            }
        }
    }
}
