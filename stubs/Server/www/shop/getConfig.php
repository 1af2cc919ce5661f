<?xml version="1.0" encoding="utf-8"?>
<ShopData>
  <SpecialOffers>
    <SpecialOffer Id="offer1" SKU="offer_1" DefaultPrice="1.99">
      <Condition>true()</Condition>
      <ValidTime>86400</ValidTime>
      <Elements>
        <Element Name="coins" Count="3000" />
        <Element Name="tool1" Count="3" />
        <Element Name="tool2" Count="3" />
      </Elements>
    </SpecialOffer>
    <SpecialOffer Id="offer2" SKU="offer_2" Price="300">
      <Condition>true()</Condition>
      <ValidTime>86400</ValidTime>
      <Elements>
        <Element Name="tool5" Count="2" />
        <Element Name="tool7" Count="2" />
      </Elements>
    </SpecialOffer>
  </SpecialOffers>
  <CoinsPacks>
    <CoinsPack Id="coins1" SKU="coins_1000" Count="1000" DefaultPrice="0.99" />
    <CoinsPack Id="coins2" SKU="coins_6000" Count="6000" DefaultPrice="4.99" />
  </CoinsPacks>
  <Worlds>
    <World WorldId="Egypt">
      <PriceCategories>
        <PriceCategory Type="Stars" Stars="0"><ConditionUnlock>true()</ConditionUnlock></PriceCategory>
      </PriceCategories>
    </World>
    <World WorldId="Jungle">
      <PriceCategories>
        <PriceCategory Type="Stars" Stars="20"><ConditionUnlock>/ConditionsData/GameStatistics/TotalStarsCount &gt;= 20</ConditionUnlock></PriceCategory>
        <PriceCategory Type="SKU" SKU="world_jungle" DefaultPrice="0.99" />
      </PriceCategories>
    </World>
    <World WorldId="Tibet">
      <PriceCategories>
        <PriceCategory Type="Stars" Stars="21"><ConditionUnlock>/ConditionsData/GameStatistics/TotalStarsCount &gt;= 21</ConditionUnlock></PriceCategory>
        <PriceCategory Type="SKU" SKU="world_tibet" DefaultPrice="0.99" />
      </PriceCategories>
    </World>
    <World WorldId="Piratebay">
      <PriceCategories>
        <PriceCategory Type="Stars" Stars="22"><ConditionUnlock>/ConditionsData/GameStatistics/TotalStarsCount &gt;= 22</ConditionUnlock></PriceCategory>
        <PriceCategory Type="SKU" SKU="world_piratebay" DefaultPrice="0.99" />
      </PriceCategories>
    </World>
    <World WorldId="Atlantis">
      <PriceCategories>
        <PriceCategory Type="Stars" Stars="23"><ConditionUnlock>/ConditionsData/GameStatistics/TotalStarsCount &gt;= 23</ConditionUnlock></PriceCategory>
        <PriceCategory Type="SKU" SKU="world_atlantis" DefaultPrice="0.99" />
      </PriceCategories>
    </World>
    <World WorldId="Xmas">
      <PriceCategories>
        <PriceCategory Type="Stars" Stars="24"><ConditionUnlock>/ConditionsData/GameStatistics/TotalStarsCount &gt;= 24</ConditionUnlock></PriceCategory>
        <PriceCategory Type="SKU" SKU="world_xmas" DefaultPrice="0.99" />
      </PriceCategories>
    </World>
  </Worlds>
  <Tools>
    <Tool Index="1" Price="120" />
    <Tool Index="2" Price="120" />
    <Tool Index="3" Price="120" />
    <Tool Index="4" Price="120" />
    <Tool Index="5" Price="120" />
    <Tool Index="7" Price="120" />
  </Tools>
  <Others>
    <Other Name="Lifes" Price="150" />
    <Other Name="Moves" Price="60" />
  </Others>
  <Avatars>
    <Avatar Index="1" Price="500" />
  </Avatars>
</ShopData>
