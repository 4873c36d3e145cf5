/*
 * Consumes every inventory item as soon as the tournament player poll reports it. PostInitialize
 * subscribes to TournamentPlayerPollingService updates. Each update sends one ConsumeItem request
 * per item id for the current tournament. Successful replies raise OnItemConsumed, and failures
 * are logged as warnings.
 */
using System;
using System.Linq;
using Braravex.SUG.Networking;
using Braravex.SUG.TM.Networking;
using UnityEngine;

namespace Braravex.SUG.TM
{
    public class ItemAutoConsumerSystem : ISystem
    {
        private SUGDataProvider dataProvider;

        public ItemAutoConsumerSystem()
        {
          }

        public void Tick()
        {
            
        }

        public event Action<ConsumeItemResponse.ItemData> OnItemConsumed; 
        public void PostInitialize()
        {
            var polling = Main.GetSystem<TournamentPlayerPollingService>();
            polling.OnUpdate += HandleOnResponse;

            dataProvider = Main.GetSystem<SUGDataProvider>();
        }

        private void HandleOnResponse(TournamentPlayerResponse response)
        {
            // Every poll sends requests for all listed ids, so an item still listed in the next
            // poll is requested again.
            var ids = response.data.inventory.Select(x => x.id);
            foreach (var id in ids)
            {
                ConsumeItem(id);
            }
        }

        public void Reset()
        {
            
        }

        private void ConsumeItem(long id)
        {
            // Read for each item at send time, so CurrentTournament must be set whenever a poll
            // with items arrives.
            int tournamentId = Main.GetSystem<TournamentModeControlSystem>().CurrentTournament.TournamentId;

            // Errors the provider throws synchronously, such as ServerSUGDataProvider's
            // not-logged-in exception for requests that require authentication, leave the poll
            // handler instead of reaching HandleException.
            dataProvider.Request(new ConsumeItem(tournamentId, id), HandleOnConsumeItemResponse, HandleException);
        }

        private void HandleOnConsumeItemResponse(ConsumeItemResponse response)
        {
            if (response.r == SUG.Networking.Response.SUCCESS)
            {
                if (OnItemConsumed != null)
                {
                        OnItemConsumed(response.data);
                    
                }
                Debug.Log("Consumed Item of Type "+response.data.t);
            }
            else
                HandleException(new Exception("Unexpected Response: " + response.r));
        }

        private void HandleException(Exception exception)
        {
            Debug.LogWarning("Exception@ConsumeItem@ItemAutoConsumerSystem: " + exception);
        }
    }
}
